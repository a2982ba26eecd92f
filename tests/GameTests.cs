/*
 * Checks the scene's rules through the same simulated mouse, triggers and frames. xUnit makes a
 * new instance per test, and the GameScene constructor first clears the static scene, so each test
 * starts fresh. Items exposes the inventory list to fill or inspect.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Each test on a fresh scene, as the example builds it.
public class GameTests : GameScene
{
    private static List<BasicInteractable> Items => Singleton<InventoryManager>.Instance.Items;

    /// <summary>
    /// Vector3 == has a tiny tolerance, so positions reached by steps still match.
    /// </summary>
    private bool PlayerAt(float x, float y, float z) => Player.transform.position == new Vector3(x, y, z);

    [Fact]
    public void HoverSetsTheTypesCursor()
    {
        Hover(Npc.transform.position);
        Assert.Equal("Talk", Cursor.texture.name);
        Hover(At(50, 50));
        Assert.Equal("None", Cursor.texture.name);
    }

    [Fact]
    public void PickUpASpawnedCopyWhenNear()
    {
        Npc.SpawnObjectAtPosition(KeyPrefab);
        Run(3);
        Click(Npc.transform.position);
        // From the origin the copy shows Pick but nothing is taken; after walking to (7, 2) the
        // clicks fill all five slots.
        Assert.Equal(("Pick", 0), (Cursor.texture.name, Items.Count));
        Click(At(7, 2));
        Run(5);
        for (var i = 0; i < 6; i++)
        {
            Click(Npc.transform.position);
        }
        Assert.Equal(("key key key key key", 5), (SlotsText, Items.Count));
    }

    [Fact]
    public void GiveByDragAfterAReleaseOverNothing()
    {
        Items.AddRange(new[] { Key, Key });
        // Released over nothing, the held key is dropped and both stay.
        Drag(Slots[0].transform.position, At(50, 50));
        Assert.Equal(2, Items.Count);
        Drag(Slots[0].transform.position, Door.transform.position);
        // One key goes to the door and its gold comes back.
        Assert.Equal("key gold - - -", SlotsText);
        Run(2);
        Assert.True(Door.transform.position == At(-6, 3));
    }

    [Fact]
    public void TalkWithNoClicksUntilClosed()
    {
        var closed = 0;
        Set(Npc, "onDialogueClosed", Event(() => closed++));
        Set(Singleton<DialogueManager>.Instance, "language", LanguageEnum.French);
        Click(Npc.transform.position);
        Assert.Equal(("", "narrator", "voice"), (SpeakerName.text, SpeakerImage.sprite.name, Dialogue.GetComponent<AudioSource>().clip.name));
        Run(3);
        // French picks the second text of each line.
        Assert.Equal(("Old Hermit", "hermit", "Une clé."), (SpeakerName.text, SpeakerImage.sprite.name, LineText.text));
        // A click during the dialogue must not move the player.
        Click(At(3, 4));
        Run(6);
        Assert.Equal((false, 1, true), (Dialogue.activeSelf, closed, PlayerAt(0, 0, -1)));
        Npc.OpenTopMostDialogue();
        // One-time, so it does not open again.
        Assert.False(Dialogue.activeSelf);
    }

    [Fact]
    public void TheTrapHurtsPastItsFirstTrigger()
    {
        Items.Add(Key);
        EnterTrap();
        Assert.Single(Items);
        // The first trigger keeps the key; only the second empties the inventory.
        EnterTrap();
        Assert.Empty(Items);
        Run(3);
        Click(Player.transform.position);
        Assert.Single(Items);
    }

    [Fact]
    public void TheLeverEndsTheGameOnceTagged()
    {
        Lever.LaunchRotateCoroutine(LeverDown);
        Run(2);
        // Rotating alone leaves the game running; once tagged, the move ends it.
        Assert.Equal((true, false), (Lever.transform.rotation == LeverDown.rotation, EndPanel.activeSelf));
        Lever.TagInteractableAsFinished();
        Lever.LaunchMoveCoroutine(LeverDown);
        Run(2);
        Assert.Equal((true, true), (Lever.transform.position == LeverDown.position, EndPanel.activeSelf));
        Click(At(3, 4));
        Run(1);
        Assert.True(PlayerAt(0, 0, -1));
    }

    [Fact]
    public void WalkThenTakeThePath()
    {
        Click(At(3, 4));
        Run(1);
        Assert.True(PlayerAt(3, 4, -1));
        Click(Passage.transform.position);
        Run(3);
        // The path ends at (-2, 6) with that point's z of 0.
        Assert.True(PlayerAt(-2, 6, 0));
    }

    [Fact]
    public void InstanceMakesAMissingManager()
    {
        Engine.EndScene();
        // EndScene leaves no objects, so Objects[0] must be what Instance made.
        Assert.Same(Singleton<InventoryPanel>.Instance, Engine.Objects[0].GetComponent<InventoryPanel>());
    }
}
