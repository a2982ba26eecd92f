/*
 * Plays a dialogue as timed lines. OpenDialoguePanel shows the first line and turns off
 * GameManager.CanInteract; Update moves on every lineDuration seconds; after the last line it
 * hides the panel, turns interaction back on and raises OnDialogueFinished. No click advances a
 * line.
 */
using System;
using UnityEngine;

public class DialogueManager : Singleton<DialogueManager>
{
    [SerializeField]
    private LanguageEnum language;
    [SerializeField]
    private float lineDuration = 3f;
    [SerializeField]
    private GameObject panel;
    [SerializeField]
    private SpriteRenderer frame;
    [SerializeField]
    private SpriteRenderer characterBackground;
    [SerializeField]
    private SpriteRenderer speakerImage;
    [SerializeField]
    private TextMesh speakerName;
    [SerializeField]
    private TextMesh lineText;
    [SerializeField]
    private AudioSource audioSource;

    private DialogueItem _dialogue;
    private int _lineIndex;
    private float _timer;

    public event Action OnDialogueFinished;

    public void OpenDialoguePanel(DialogueItem dialogue, BasicInteractable describedItem)
    {
        _dialogue = dialogue;
        _lineIndex = 0;
        panel.SetActive(true);
        frame.sprite = dialogue.Profile.UIFrame;
        characterBackground.sprite = dialogue.Profile.UICharacterBackground;
        Singleton<GameManager>.Instance.CanInteract = false;
        ShowLine();
    }

    private void Update()
    {
        // The timer runs even with no dialogue open; ShowLine resets it, so each line gets the
        // full lineDuration.
        _timer += Time.deltaTime;
        if (_dialogue == null || _timer < lineDuration)
        {
            return;
        }

        if (++_lineIndex < _dialogue.Lines.Length)
        {
            ShowLine();
        }
        else
        {
            _dialogue = null;
            panel.SetActive(false);
            Singleton<GameManager>.Instance.CanInteract = true;
            OnDialogueFinished?.Invoke();
        }
    }

    private void ShowLine()
    {
        _timer = 0;
        DialogueLine line = _dialogue.Lines[_lineIndex];
        DialogueProfil profile = _dialogue.Profile;
        // Texts needs an entry at the int value of the chosen language.
        lineText.text = line.Texts[(int)language];

        bool narrator = line.Character == CharacterTag.Narrator;
        bool npc = line.Character == CharacterTag.NPC;
        // Narrator: narrator image, no name. NPC: character image and full name. Anyone else: no
        // image, the name Player.
        speakerImage.sprite = narrator ? profile.NarratorImage : npc ? profile.CharacterImage : null;
        speakerName.text = narrator ? "" : npc ? profile.CharacterName + " " + profile.CharacterSurName : "Player";
        if (narrator)
        {
            audioSource.PlayOneShot(profile.NarrationAudioClip);
        }
    }
}
