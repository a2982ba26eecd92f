/*
 * Tracks the interactable under the mouse and shows the cursor for its interaction type. Update
 * turns a press into OnPlayerLeftClicked with the hovered type, and on release gives away or drops
 * HoldedItem, which InventoryPanel.HoldItemAtSlot sets.
 */
using System;
using System.Collections.Generic;
using GGJ2021.Interactables;
using UnityEngine;

public class CursorManager : Singleton<CursorManager>
{
    [SerializeField]
    private List<Texture2D> cursors;

    private InteractableBehaviour _hoveredInteractable;
    private InteractionType _hoveredType;

    public event Action<InteractionType> OnPlayerLeftClicked;
    public BasicInteractable HoldedItem { get; set; }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            OnPlayerLeftClicked?.Invoke(_hoveredType);
        }

        if (Input.GetMouseButtonUp(0))
        {
            // A release over a Drag slot or over nothing clears the item without giving it; in the
            // tests a drag to (50, 50) leaves both keys.
            if (HoldedItem != null && _hoveredInteractable != null && _hoveredType != InteractionType.Drag)
            {
                _hoveredInteractable.GiveItem(HoldedItem);
            }
            HoldedItem = null;
        }
    }

    public void OnInteractionDetected(InteractableBehaviour interactable, InteractionType type)
    {
        _hoveredInteractable = interactable;
        SetCursor(type);
    }

    public void OnInteractionEnd()
    {
        _hoveredInteractable = null;
        SetCursor(InteractionType.None);
    }

    private void SetCursor(InteractionType type)
    {
        _hoveredType = type;
        // cursors needs one texture per type, ordered by the types' values.
        Cursor.SetCursor(cursors[(int)type], Vector2.zero, CursorMode.Auto);
    }
}
