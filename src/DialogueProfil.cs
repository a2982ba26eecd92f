/*
 * A ScriptableObject asset, created from the Assets create menu as a Dialogue profile, that
 * bundles what a dialogue needs: its list of dialogue items, the frame and character-background
 * sprites for the UI, a narration audio clip and narrator image, and the character's image, name
 * and surname. Each serialized private field is exposed through a read-only property.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New_DialogueProfile.asset", menuName = "Dialogue profile")]
public class DialogueProfil : ScriptableObject
{
    [Header("Main Dialogues Files")]
    [SerializeField]
    private List<DialogueItem> _dialogues;
    public List<DialogueItem> Dialogues => _dialogues;

    //Profile
    [Header("UI Profile data")]
    [SerializeField]
    private Sprite _uiFrame;
    [SerializeField]
    private Sprite _uiCharacterBackground;
    public Sprite UIFrame => _uiFrame;
    public Sprite UICharacterBackground => _uiCharacterBackground;

    [Header("Narration data")]
    [SerializeField]
    private AudioClip _narrationAudioClip;
    public AudioClip NarrationAudioClip => _narrationAudioClip;
    [SerializeField]
    private Sprite _narratorImage;
    public Sprite NarratorImage => _narratorImage;

    [Header("Character data")]
    [SerializeField]
    private Sprite _characterImage;
    public Sprite CharacterImage => _characterImage;
    [SerializeField]
    private string _characterName;
    [SerializeField]
    private string _characterSurName;

    public string CharacterName => _characterName;
    public string CharacterSurName => _characterSurName;
}
