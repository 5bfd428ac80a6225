/*
 * Opens a dialogue through DialogueTrigger and steps it with DialogueManager, checking the open
 * flag, the speaker's name, sentences typed out over time and the player frozen until the box
 * closes. The theory also runs without a player, so the manager must cope with none in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogueTests : SceneTest
{
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void DialogueTypesEachSentenceFreezesThePlayerAndClosesAfterTheLast(bool withPlayer)
    {
        Player player = withPlayer ? Player(0) : null;
        GameObject box = new GameObject("DialogueBox");
        DialogueManager manager = box.AddComponent<DialogueManager>();
        manager.nameText = new GameObject("Name").AddComponent<Text>();
        manager.dialogueText = new GameObject("Sentence").AddComponent<Text>();
        manager.animator = box.AddComponent<Animator>();
        DialogueTrigger trigger = new GameObject("Skeleton").AddComponent<DialogueTrigger>();
        trigger.dialogue = new Dialogue { name = "Skeleton", sentences = new[] { "You came at last.", "Leave!" } };
        // One frame runs first, so the components have started before the trigger fires.
        Engine.Frame();

        trigger.TriggerDialogue();
        Assert.True(manager.animator.GetBool("IsOpen"));
        Assert.Equal("Skeleton", manager.nameText.text);
        Engine.Run(0.1f);
        Assert.StartsWith("You c", manager.dialogueText.text);
        Assert.NotEqual("You came at last.", manager.dialogueText.text);
        if (withPlayer) Assert.True(player.speed == 0 && player.Dial);

        // The next sentence cuts off the one still being typed.
        manager.DisplayNextSentence();
        Engine.Run(0.5f);
        Assert.Equal("Leave!", manager.dialogueText.text);
        Assert.False(manager.EndDial);

        // A call with no sentence left ends the dialogue at once, without any time passing.
        manager.DisplayNextSentence();
        Assert.True(manager.EndDial);
        Assert.False(manager.animator.GetBool("IsOpen"));
        if (withPlayer) Assert.True(player.speed == 50 && !player.Dial);
    }
}
