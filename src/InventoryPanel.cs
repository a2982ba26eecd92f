/*
 * Paints the InventoryManager's items in order onto the slot renderers, clearing slots past the
 * list's end; a slot beyond the list puts null in the CursorManager's hand.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryPanel : Singleton<InventoryPanel>
{
    [SerializeField]
    private List<SpriteRenderer> slots;

    private List<BasicInteractable> Items => Singleton<InventoryManager>.Instance.Items;

    public void Repaint()
    {
        for (int i = 0; i < slots.Count; i++)
        {
            slots[i].sprite = i < Items.Count ? Items[i].Sprite : null;
        }
    }

    public void HoldItemAtSlot(int index)
    {
        Singleton<CursorManager>.Instance.HoldedItem = index < Items.Count ? Items[index] : null;
    }
}
