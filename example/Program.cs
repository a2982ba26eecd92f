// The start: GameScene does the engine's part (scene, mouse, triggers, frames), Main plays every job.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GGJ2021.Interactables;
using static GGJ2021.Interactables.InteractionType;
using UnityEngine;
using UnityEngine.Events;

public class GameScene
{
    public GameObject Player, EndPanel, Dialogue, KeyPrefab;
    public InteractableBehaviour Door, Npc, Trap, Passage, Lever;
    public Transform LeverDown;
    public BasicInteractable Key;
    public List<SpriteRenderer> Slots = new List<SpriteRenderer>();
    public SpriteRenderer SpeakerImage;
    public TextMesh SpeakerName, LineText;
    /// <summary>
    /// The object under the simulated mouse, or null.
    /// </summary>
    private GameObject hovered;

    public GameScene()
    {
        // Engine.Objects is static, so the last scene is destroyed first and each test starts
        // empty.
        Engine.EndScene();
        Player = Make<CircleCollider2D>().gameObject;
        Player.tag = "Player";
        // z = -1 marks a click walk: MovePlayerToLastClickPosition keeps z, while Point targets
        // have z 0.
        Player.transform.position = new Vector3(0, 0, -1);
        EndPanel = new GameObject();
        var d = Dialogue = new GameObject();
        EndPanel.SetActive(false);
        d.SetActive(false);
        // GameManager.Awake reads player.position, so its fields are set before Engine.Load.
        Set(Make<GameManager>(), "player", Player.transform, "endPanel", EndPanel);
        var panel = Make<InventoryPanel>();
        Set(Make<DialogueManager>(), "panel", d, "frame", d.AddComponent<SpriteRenderer>(), "characterBackground", d.AddComponent<SpriteRenderer>(),
            "speakerImage", SpeakerImage = d.AddComponent<SpriteRenderer>(), "speakerName", SpeakerName = d.AddComponent<TextMesh>(),
            "lineText", LineText = d.AddComponent<TextMesh>(), "audioSource", d.AddComponent<AudioSource>());

        // A wide Move target: Hover takes the last matching object, so any later collider within
        // its 20-unit radius wins over it.
        Thing(Move, 0, 0).gameObject.GetComponent<Collider2D>().radius = 20;
        Key = Asset<BasicInteractable>("_sprite", Art("key"), "_requiredCloseDistance", true);
        KeyPrefab = Thing(Pick, 0, 0, null, "describedItem", Key).gameObject;
        // Inactive, so Hover, Awake and Update skip the prefab itself; the copies start active.
        KeyPrefab.SetActive(false);
        Set(Key, "_prefab", KeyPrefab);
        var door = Asset<BasicInteractable>();
        door.RequiredItems.Add(Key);
        door.ResultItems.Add(Asset<BasicInteractable>("_sprite", Art("gold")));
        // The lambda reads Door when the event fires, after this assignment; the Npc, Trap,
        // Passage and Lever lambdas rely on the same.
        Door = Thing(Interact, -6, 0, null, "describedItem", door, "onMissionFinished", Event(() => Door.LaunchMoveCoroutine(Point(-6, 3))));
        var profile = Asset<DialogueProfil>("_narrationAudioClip", new AudioClip { name = "voice" }, "_narratorImage", Art("narrator"),
            "_characterImage", Art("hermit"), "_characterName", "Old", "_characterSurName", "Hermit");
        // ShowLine picks Texts[(int)language], so each line's texts follow the LanguageEnum order.
        Npc = Thing(Talk, 8, 0, () => Npc.OpenTopMostDialogue(), "onDialogueClosed", Event(() => Npc.SpawnObjectAtPosition(KeyPrefab)),
            "dialogues", new List<DialogueItem> { Asset<DialogueItem>("_profile", profile,
            "_oneTime", true, "_lines", new[] { Line(CharacterTag.Narrator, "Hi.", "Salut.", "Olá."), Line(CharacterTag.NPC, "A key.", "Une clé.", "Uma chave."),
            Line(CharacterTag.Player, "Ok.", "Ok.", "Ok.") }) });
        Trap = Thing(None, 6, 0, null, "onTriggerEntered", Event(() => Trap.HurtPlayer()));
        Passage = Thing(Interact, 0, 6, () => Passage.MoveOnPath(), "_navigationPoint1", Point(-2, 6), "_navigationPoint2", Point(4, 6));
        LeverDown = Point(6, 4);
        LeverDown.rotation = Quaternion.Euler(0, 0, 90);
        Lever = Thing(Interact, 6, 6, () =>
        {
            Lever.TagInteractableAsFinished();
            Lever.LaunchRotateCoroutine(LeverDown);
        }, "onMissionFinished", Event(() => Lever.EndGame()));
        for (int i = 0; i < 5; i++)
        {
            // A for loop has one i, which every lambda would read as 5.
            int slot = i;
            Slots.Add(Thing(InteractionType.Drag, 2 * i - 4, -8, () => panel.HoldItemAtSlot(slot)).gameObject.GetComponent<SpriteRenderer>());
        }
        // GetNames lists names by value, so with values counting from 0 cursors[(int)type] is
        // named after its type.
        Set(Make<CursorManager>(), "cursors", Enum.GetNames(typeof(InteractionType)).Select(n => new Texture2D { name = n }).ToList());
        Set(panel, "slots", Slots);
        // Awake goes out only after every field is set, and only to active objects.
        Engine.Load();
    }

    /// <summary>
    /// For example "key gold - - -", with "-" for a slot without a sprite.
    /// </summary>
    public string SlotsText => string.Join(" ", Slots.Select(r => r.sprite?.name ?? "-"));

    public static Vector3 At(float x, float y) => new Vector3(x, y, 0);

    // Fills serialized fields as the inspector does: name, value, ...
    public static T Set<T>(T target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
        }
        return target;
    }

    /// <summary>
    /// With a null call Invoke does nothing, so Thing can pass a missing onClicked.
    /// </summary>
    public static UnityEvent Event(Action call)
    {
        var unityEvent = new UnityEvent();
        unityEvent.AddListener(call);
        return unityEvent;
    }

    private static Sprite Art(string name) => new Sprite { name = name };
    private static T Make<T>() where T : Component => new GameObject().AddComponent<T>();
    private static T Asset<T>(params object[] fields) where T : ScriptableObject, new() => Set(ScriptableObject.CreateInstance<T>(), fields);
    private static DialogueLine Line(CharacterTag who, params string[] texts) => new DialogueLine { Character = who, Texts = texts };

    private static Transform Point(float x, float y)
    {
        var point = new GameObject().transform;
        point.position = At(x, y);
        return point;
    }

    /// <summary>
    /// Extra pairs come after the shared fields, so they can override them; the collider keeps
    /// radius 1.
    /// </summary>
    private static InteractableBehaviour Thing(InteractionType type, float x, float y, Action onClicked = null, params object[] fields)
    {
        var thing = new GameObject();
        thing.transform.position = At(x, y);
        Set(thing.AddComponent<InteractableBehaviour>(), "onClicked", Event(onClicked), "interactionType", type,
            "interactiveCollider", thing.AddComponent<CircleCollider2D>(), "spriteRenderer", thing.AddComponent<SpriteRenderer>());
        return Set(thing.GetComponent<InteractableBehaviour>(), fields);
    }

    // The mouse moves to the topmost collider at a point.
    public void Hover(Vector3 at)
    {
        hovered?.SendMessage("OnMouseExit");
        Input.mousePosition = at;
        // The last active object whose collider holds the point wins; z is ignored. (7, 2) is 2.2
        // from the Npc at (8, 0), beyond radius 1, so the background catches it.
        hovered = Engine.Objects.LastOrDefault(g => g.activeSelf && g.GetComponent<Collider2D>()?.OverlapPoint(new Vector2(at.x, at.y)) == true);
        hovered?.SendMessage("OnMouseEnter");
    }

    /// <summary>
    /// Down and up flags each last one frame, during which CursorManager.Update reads them.
    /// </summary>
    public void Drag(Vector3 from, Vector3 to)
    {
        Hover(from);
        hovered?.SendMessage("OnMouseDown");
        Input.leftButtonDown = true;
        Run(0.1f);
        Hover(to);
        Input.leftButtonDown = false;
        Input.leftButtonUp = true;
        Run(0.1f);
        Input.leftButtonUp = false;
    }

    public void Click(Vector3 at) => Drag(at, at);

    public void EnterTrap() => Trap.gameObject.SendMessage("OnTriggerEnter2D", Player.GetComponent<Collider2D>());

    public void Run(float seconds)
    {
        // Run(3) gives 30 frames of 0.1 s, Run(0.1f) one.
        for (var i = 0; i < seconds * 10; i++)
        {
            Engine.Frame(0.1f);
        }
    }

    public static void Main() => new GameScene().Play();

    private void Play()
    {
        Vector3 npc = Npc.transform.position, near = At(7, 2);
        // After each step a state line is printed and 3 s pass; the empty steps only let more time
        // pass.
        foreach (Action act in new Action[]
        {
            () => Hover(npc), () => Hover(At(50, 50)), () => Click(At(-2, -1)), () => Click(npc), () => { }, () => { }, () => Click(npc), () => Click(near), () => Click(npc),
            () => { EnterTrap(); EnterTrap(); }, () => Click(near), () => Drag(Slots[0].transform.position, Door.transform.position),
            () => Click(Passage.transform.position), () => Click(Lever.transform.position), () => Click(near)
        })
        {
            act();
            Console.WriteLine($"cursor {Cursor.texture.name}, player {Player.transform.position}, slots {SlotsText}"
                + (Dialogue.activeSelf ? $"  {SpeakerName.text}: {LineText.text}" : "") + (EndPanel.activeSelf ? "  THE END" : ""));
            Run(3);
        }
    }
}
