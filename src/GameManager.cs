/*
 * Moves the player each frame toward a destination at playerSpeed units per second; other code
 * only sets that destination. It also hands items to the InventoryManager, empties the inventory
 * when the player is hurt, spawns prefabs at the player and ends the game.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    [SerializeField]
    private Transform player;
    [SerializeField]
    private float playerSpeed = 5f;
    [SerializeField]
    private GameObject endPanel;

    private Vector3 _destination;

    public bool CanInteract { get; set; } = true;

    public override void Awake()
    {
        base.Awake();
        // player must be set before Awake; starting where the player stands keeps it still until a
        // destination is set.
        _destination = player.position;
    }

    private void Update()
    {
        // At most 0.5 units per 0.1 s frame, so walking 5 units from (0, 0) to (3, 4) takes about
        // ten frames.
        player.position = Vector3.MoveTowards(player.position, _destination, playerSpeed * Time.deltaTime);
    }

    public Vector3 GetPlayerPosition() => player.position;

    public void MovePlayerToPosition(Vector3 position) => _destination = position;

    public void MovePlayerToLastClickPosition()
    {
        Vector3 clicked = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        MovePlayerToPosition(new Vector3(clicked.x, clicked.y, player.position.z));
    }

    public void GiveItemsToPlayer(List<BasicInteractable> items)
    {
        foreach (BasicInteractable item in items)
        {
            Singleton<InventoryManager>.Instance.AddItem(item);
        }
    }

    public void HurtPlayer() => Singleton<InventoryManager>.Instance.DropInventory();

    public void SpawnInteractable(BasicInteractable item) => Instantiate(item.Prefab, player.position, Quaternion.identity);

    public void EndGame()
    {
        CanInteract = false;
        endPanel.SetActive(true);
    }
}
