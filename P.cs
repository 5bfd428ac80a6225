using UnityEngine; using UnityEngine.UI; using System;
class P { static void Main() {
  var g = new GameObject("Ground"){tag="Ground"}; g.transform.position = new Vector3(0,-4,0); g.AddComponent<BoxCollider2D>().size = new Vector2(100,1);
  var a = new GameObject("A").AddComponent<AudioManager>(); a.sounds = new AudioClip[0];
  var p = new GameObject("P"){tag="Player"}; p.transform.position = new Vector3(-10,-3,0); p.AddComponent<BoxCollider2D>(); p.AddComponent<Rigidbody2D>(); p.AddComponent<Player>();
  GameObject go = new GameObject("B"); go.transform.position = new Vector3(-2,-2.5f,0);
  go.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
  var rb = go.AddComponent<Rigidbody2D>(); rb.gravityScale = 15; go.AddComponent<Animator>(); go.AddComponent<Animation>();
  var boss = go.AddComponent<BossSlime>(); boss.AtackCone = Engine.Prefab("c"); boss.Splash1 = Engine.Prefab("s"); boss.Splash2 = Engine.Prefab("s"); boss.HP = new GameObject("HP").AddComponent<Image>();
  for (int i = 0; i < 400; i++) { Engine.Frame(); if (i % 5 == 0 || (i>95 && i < 115)) Console.WriteLine($"{Engine.time:0.00} x={go.transform.position.x:0.00} y={go.transform.position.y:0.00} v={rb.velocity.x:0.00},{rb.velocity.y:0.00} g={boss.BossGround} kd={boss.kd:0.00} vel={boss.velocity}"); }
}}
