/*
 * An item asset: its sprite, a prefab to spawn, whether the player must stand close, and the items
 * it needs and gives back. Both lists start empty, so the example scene can add to them right
 * away.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New_Interactable.asset", menuName = "Interactable")]
public class BasicInteractable : ScriptableObject
{
    [SerializeField]
    private Sprite _sprite;
    public Sprite Sprite => _sprite;
    [SerializeField]
    private GameObject _prefab;
    public GameObject Prefab => _prefab;
    [SerializeField]
    private bool _requiredCloseDistance;
    public bool RequiredCloseDistance => _requiredCloseDistance;
    [SerializeField]
    private List<BasicInteractable> _requiredItems = new List<BasicInteractable>();
    [SerializeField]
    private List<BasicInteractable> _resultItems = new List<BasicInteractable>();

    public List<BasicInteractable> RequiredItems => _requiredItems;
    public List<BasicInteractable> ResultItems => _resultItems;
}
