/*
 * Shows a Dialogue's sentences one at a time in a UI box, typing each one letter by letter.
 * StartDialogue freezes the Player, opens the box through the animator's IsOpen flag and queues
 * the sentences. Each DisplayNextSentence call dequeues one sentence, and an empty queue ends the
 * dialogue, which restores player speed and sets EndDial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{

    public Text nameText;
    public Text dialogueText;
    [HideInInspector]
    public bool EndDial;
    public string name1;

    public Animator animator;
    Player player;
    GameObject playerObject;

    private Queue<string> sentences;

    /// <summary>
    /// Counts every sentence shown across all dialogues; nothing here resets it.
    /// </summary>
    public int history;
    // Use this for initialization
    void Start()
    {
        sentences = new Queue<string>();
        playerObject = GameObject.FindGameObjectWithTag("Player");
        // The scene may have no Player; every later use of player checks playerObject first.
        if(playerObject != null)
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }

    public void StartDialogue(Dialogue dialogue)
    {
        EndDial = false;
        if(playerObject != null)
        {
            player.speed = 0;
            player.Dial = true;
        }
        animator.SetBool("IsOpen", true);

        nameText.text = dialogue.name;
        name1 = dialogue.name;

        // Clear drops any lines left over from a dialogue that was cut short.
        sentences.Clear();

        foreach (string sentence in dialogue.sentences)
        {
            sentences.Enqueue(sentence);
        }

        DisplayNextSentence();
    }

    public void DisplayNextSentence()
    {
        if (sentences.Count == 0)
        {
            EndDialogue();
            return;
        }

        string sentence = sentences.Dequeue();
        // Stops the previous sentence's typing so two coroutines never write into the same text;
        // calling this mid-sentence skips the rest of that sentence.
        StopAllCoroutines();
        StartCoroutine(TypeSentence(sentence));
        history ++;
    }

    IEnumerator TypeSentence(string sentence)
    {
        dialogueText.text = "";
        foreach (char letter in sentence.ToCharArray())
        {
            dialogueText.text += letter;
            // One letter every 0.02 s, so a 50-letter sentence takes about one second.
            yield return new WaitForSeconds(0.02f);
        }
    }

    public void EndDialogue()
    {
        EndDial = true;
        if(playerObject != null)
        {
            // Speed is set to a fixed 50, not to whatever value it had before StartDialogue.
            player.speed = 50;
            player.Dial = false;
        }
        StopAllCoroutines();
        animator.SetBool("IsOpen", false);
    }

}
