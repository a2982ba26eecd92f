/*
 * Holds the player's carried items in a list capped at nbMaxSlots, and repaints the InventoryPanel
 * singleton after every change. AddItem reports through its return value whether a slot was free,
 * RemoveItem takes out the first matching entry, and DropInventory spawns every item back into the
 * world through GameManager before emptying the list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Diegetic UI
/// </summary>
public class InventoryManager : Singleton<InventoryManager>
{
    [SerializeField]
    private int nbMaxSlots = 5;
    [SerializeField]
    private List<BasicInteractable> _items = new List<BasicInteractable>();

    public int NbMaxSlots => nbMaxSlots;
    public List<BasicInteractable> Items => _items;

    public bool AddItem(BasicInteractable item)
    {
        if (_items.Count < nbMaxSlots)
        {
            Debug.Log("Add item !");
            _items.Add(item);
            Singleton<InventoryPanel>.Instance.Repaint();
            return true;
        }
        return false;
    }

    public void RemoveItem(BasicInteractable item)
    {
        _items.Remove(item);
        Singleton<InventoryPanel>.Instance.Repaint();
    }

    public void DropInventory()
    {
        Debug.Log("Drop inventory !");
        for (int i = 0; i < _items.Count; i++)
        {
            Singleton<GameManager>.Instance.SpawnInteractable(_items[i]);
        }
        _items.Clear();
        Singleton<InventoryPanel>.Instance.Repaint();
    }
}
