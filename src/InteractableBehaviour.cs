/*
 * Makes a 2D scene object respond to the mouse and to the player. Hovering over its interactive
 * collider asks the cursor manager for a matching cursor, and clicking runs a move or pick action
 * and then the onClicked listeners. Player trigger overlaps can fire onTriggerEntered. Most public
 * methods serve as targets for those UnityEvents, moving the player through GameManager, tweening
 * the sprite, or opening dialogues through DialogueManager. A proximity flag, refreshed at
 * intervals, gates clicks and item giving when the described item requires closeness. Given items
 * are collected until every required item is present, which finishes the mission and hands out the
 * result items.
 */
using System.Collections;
using System.Collections.Generic;
using GGJ2021.Interactables;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Very simple class used by object that want to be clickable and interactable
/// </summary>
public class InteractableBehaviour : MonoBehaviour
{
    [Header("General")]
    [SerializeField]
    private InteractionType interactionType = InteractionType.Interact;

    [SerializeField]
    private Collider2D interactiveCollider;

    [SerializeField]
    private BasicInteractable describedItem;

    /// <summary>
    /// Compared squared against the squared player distance, so the default 5 accepts a squared
    /// distance of at most 25.
    /// </summary>
    [SerializeField]
    private float minimalInteractionDistance = 5f;

    /// <summary>
    /// Seconds between proximity checks, so isPlayerCloseEnough can lag the player's real position
    /// by up to this long.
    /// </summary>
    [SerializeField]
    private float refreshCheckDistanceTime = 2f;

    [SerializeField]
    private SpriteRenderer spriteRenderer;

    [SerializeField]
    private DialogueProfil dialogueProfile;

    /// <summary>
    /// Dialogues opened by index; a finished OneTime dialogue removes the first entry of this list.
    /// </summary>
    [SerializeField]
    private List<DialogueItem> dialogues;

    //Constants
    private const string PLAYER_TAG = "Player";

    public InteractionType InteractionType => interactionType;
    public DialogueProfil DialogueProfile => dialogueProfile;

    [Header("Events")]
    [SerializeField]
    private UnityEvent onClicked;

    [SerializeField]
    private UnityEvent onCursorEntering;

    [SerializeField]
    private UnityEvent onCursorLeaving;

    [SerializeField]
    private UnityEvent onTriggerEntered;

    [SerializeField]
    private UnityEvent onDialogueClosed;

    [Header("Mission Events")]
    [SerializeField]
    private UnityEvent onMissionFinished;
    /// <summary>
    /// Set by TagInteractableAsFinished; the tween coroutines read it to decide whether to fire
    /// onMissionFinished when they end.
    /// </summary>
    private bool _isCompleted;

    /// <summary>
    /// Required items already handed over through GiveItem.
    /// </summary>
    private List<BasicInteractable> _currentList = new List<BasicInteractable>();

    //Behaviour Datas
    private bool isPlayerCloseEnough;
    private new Collider collider;
    private bool isMouseEnter;
    private float timer;

    [Header("Interaction specific parameters")]
    [SerializeField]
    private Transform _navigationPoint1;
    [SerializeField]
    private Transform _navigationPoint2;
    [SerializeField]
    private CircleCollider2D _triggerCollider;
    private Vector3 currentEulerAngles;

    private Quaternion _beginningRotationTransform = Quaternion.identity;
    private Quaternion _finalRotationTransform = Quaternion.identity;

    private Vector3 _beginningPositionTransform = Vector3.one;
    private Vector3 _finalPositionTransform = Vector3.one;

    /// <summary>
    /// How many player overlaps must already be counted before a new one fires onTriggerEntered.
    /// </summary>
    private int _colliderCountBeforeHurt = 1;

    private int _openedDialogueIndex;
    /// <summary>
    /// Number of player colliders currently counted inside this object's triggers.
    /// </summary>
    private int _currentColliderDeep = 0;

    /// <summary>
    /// Interpolation parameter shared by both tween coroutines; each launcher resets it to 0, so
    /// starting one tween restarts the other's progress.
    /// </summary>
    private float _timeCount;

    private void Awake()
    {
        isMouseEnter = false;
        // Paired with the matching removal in OnDestroy.
        Singleton<CursorManager>.Instance.OnPlayerLeftClicked += TriggerClick;
        // The sprite is replaced only when the described item supplies one; otherwise the renderer
        // keeps its own.
        if (describedItem != null && describedItem.Sprite != null)
        {
            spriteRenderer.sprite = describedItem.Sprite;
        }
    }

    private void OnDestroy()
    {
        Singleton<CursorManager>.Instance.OnPlayerLeftClicked -= TriggerClick;
    }

    public void Update()
    {
        timer += Time.deltaTime;
        if (timer > refreshCheckDistanceTime)
        {
            float dist = (transform.position - Singleton<GameManager>.Instance.GetPlayerPosition()).sqrMagnitude;
            isPlayerCloseEnough = dist <= minimalInteractionDistance * minimalInteractionDistance;

            timer = 0;
        }
    }

    private void OnMouseEnter()
    {
        // OnMouseEnter can fire for any collider on this object, so the mouse's world point is
        // tested against interactiveCollider before the cursor is changed.
        Vector2 point = new Vector2(
            Camera.main.ScreenToWorldPoint(Input.mousePosition).x,
            Camera.main.ScreenToWorldPoint(Input.mousePosition).y);

        //check whether it's the current one to get cursor
        if (interactiveCollider.OverlapPoint(point))
        {
            isMouseEnter = true;
            Singleton<CursorManager>.Instance.OnInteractionDetected(this, interactionType);
        }

    }

    private void OnMouseDown()
    {
        if (Singleton<GameManager>.Instance.CanInteract)
        {
            // The click goes through when there is no described item, when the item does not need
            // closeness, or when the last proximity check found the player close enough.
            if (describedItem == null ||
                !describedItem.RequiredCloseDistance ||
                (describedItem.RequiredCloseDistance && isPlayerCloseEnough))
            {
                LaunchInteraction();
            }
        }

    }

    private void OnMouseExit()
    {
        ChangeCursorBack();
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals(PLAYER_TAG) && onTriggerEntered != null)
        {
            // With the default threshold of 1, the first player overlap only raises the count from
            // 0 to 1, and a second concurrent overlap (1 >= 1) fires the event; no counting
            // happens while onTriggerEntered is null.
            if(_currentColliderDeep >= _colliderCountBeforeHurt)
            {
                onTriggerEntered.Invoke();
            }
            _currentColliderDeep++;
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        // The count never drops below zero, so an exit without a counted entry is ignored.
        if (collision.gameObject.tag.Equals(PLAYER_TAG) && _currentColliderDeep > 0)
        {
            _currentColliderDeep--;
        }
    }

    private void ChangeCursorBack()
    {
        isMouseEnter = false;
        Singleton<CursorManager>.Instance.OnInteractionEnd();
    }

    public void GiveItem(BasicInteractable itemHolded)
    {
        // Needs describedItem set, and applies the same proximity rule as clicks.
        if (!describedItem.RequiredCloseDistance || (describedItem.RequiredCloseDistance && isPlayerCloseEnough))
        {
            // Items outside the required list are refused and stay in the inventory.
            if (describedItem.RequiredItems.Contains(itemHolded))
            {
                _currentList.Add(itemHolded);
                Singleton<InventoryManager>.Instance.RemoveItem(itemHolded);

                if (IsListCompleted())
                {

                    if (onMissionFinished != null)
                    {
                        onMissionFinished.Invoke();
                    }

                    Singleton<GameManager>.Instance.GiveItemsToPlayer(describedItem.ResultItems);
                }
            }
        }
    }

    /// <summary>
    /// True only if every required item appears at least once in the collected list; an empty
    /// requirement list gives true.
    /// </summary>
    private bool IsListCompleted()
    {
        bool res = true;
        for (int i = 0; i < describedItem.RequiredItems.Count; i++)
        {
            res &= _currentList.Contains(describedItem.RequiredItems[i]);

        }
        return res;
    }

    private void TriggerClick(InteractionType type)
    {
    }

    /// <summary>
    /// Determine whether an interactable can be interacted with
    /// Also launch the right interaction
    /// </summary>
    private void LaunchInteraction()
    {
        // The built-in action runs before the inspector listeners in onClicked.
        ExecuteCustomAction();
        onClicked.Invoke();
    }

    private void ExecuteCustomAction()
    {
        switch (interactionType)
        {
            case InteractionType.Move:
                Singleton<GameManager>.Instance.MovePlayerToLastClickPosition();
                break;

            // The AddItem result is not checked, so with a full inventory nothing is added and the
            // onClicked listeners still run.
            case InteractionType.Pick:
                Singleton<InventoryManager>.Instance.AddItem(describedItem);
                break;

            default:
                break;
        }
    }

    public void LaunchRotateCoroutine(Transform toRotation)
    {
        _timeCount = 0;
        _beginningRotationTransform = spriteRenderer.transform.rotation;
        _finalRotationTransform = toRotation.rotation;
        StartCoroutine("RotateSpriteRenderer");
    }

    private IEnumerator RotateSpriteRenderer()
    {
        // Slerp clamps t to 1, so after about one second of accumulated deltaTime the sprite
        // reaches the target rotation and the loop ends.
        while (spriteRenderer.transform.rotation != _finalRotationTransform)
        {
            spriteRenderer.transform.rotation = Quaternion.Slerp(_beginningRotationTransform, _finalRotationTransform, _timeCount);
            _timeCount += Time.deltaTime;
            yield return null;
        }

        // Fires only if TagInteractableAsFinished ran before the tween ended.
        if (_isCompleted && onMissionFinished != null)
        {
            onMissionFinished.Invoke();
        }
    }

    public void TagInteractableAsFinished()
    {
        _isCompleted = true;
    }

    public void SpawnObjectAtPosition(GameObject newObject)
    {
        // Spawns at this object's position but keeps the prefab's own rotation.
        Instantiate(newObject, transform.position, newObject.transform.rotation);
    }

    public void MoveOnPath()
    {

        Vector3 playerPosition = Singleton<GameManager>.Instance.GetPlayerPosition();

        float dist1 = (playerPosition - _navigationPoint1.position).sqrMagnitude;
        float dist2 = (playerPosition - _navigationPoint2.position).sqrMagnitude;

        // The player is sent to the farther point: when the player is nearer point 1 (dist1 <
        // dist2) the target is point 2, and on a tie it is point 1.
        Transform reachTransform = dist1 < dist2 ? _navigationPoint2 : _navigationPoint1;
        MovePlayerToPosition(reachTransform);
    }

    public void MovePlayerToPosition(Transform positionToReach)
    {
        Singleton<GameManager>.Instance.MovePlayerToPosition(positionToReach.position);
    }

    public void HurtPlayer()
    {
        Singleton<GameManager>.Instance.HurtPlayer();
    }

    public void LaunchMoveCoroutine(Transform toPosition)
    {
        _timeCount = 0;
        _beginningPositionTransform = spriteRenderer.transform.position;
        _finalPositionTransform = toPosition.position;
        StartCoroutine("MoveSpriteRenderer");
    }

    private IEnumerator MoveSpriteRenderer()
    {
        while (spriteRenderer.transform.position != _finalPositionTransform)
        {
            // Lerp also clamps t to 1, so the move takes about one second.
            spriteRenderer.transform.position = Vector3.Lerp(_beginningPositionTransform, _finalPositionTransform, _timeCount);
            _timeCount += Time.deltaTime;
            yield return null;
        }

        if (_isCompleted && onMissionFinished != null)
        {
            onMissionFinished.Invoke();
        }
    }

    public void EndGame()
    {
        Singleton<GameManager>.Instance.EndGame();
    }

    public void OpenTopMostDialogue()
    {
        OpenDialogueAtIndex(0);
    }

    public void OpenDialogueAtIndex(int index)
    {
        // Only emptiness is checked; the index must still lie within the list.
        if (dialogues.Count > 0)
        {
            _openedDialogueIndex = index;
            DialogueManager dialogueManager = Singleton<DialogueManager>.Instance;
            DialogueItem dialogue = dialogues[index];

            // For a one-time dialogue, the first list entry is removed when it finishes, whichever
            // index was opened.
            if (dialogue.OneTime)
            {
                dialogueManager.OnDialogueFinished += RemoveTopMostDialogue;
            }

            // Each handler unsubscribes itself when it runs, so one opening yields one callback.
            dialogueManager.OnDialogueFinished += TriggerCallback;

            dialogueManager.OpenDialoguePanel(dialogue, describedItem);
        }
    }

    private void TriggerCallback()
    {
        Singleton<DialogueManager>.Instance.OnDialogueFinished -= TriggerCallback;
        if (onDialogueClosed != null)
        {
            onDialogueClosed.Invoke();
        }
    }

    private void RemoveTopMostDialogue()
    {
        // Drops entry 0, the same entry OpenTopMostDialogue opens.
        Singleton<DialogueManager>.Instance.OnDialogueFinished -= RemoveTopMostDialogue;
        RemoveDialogueAtIndex(0);
    }

    public void RemoveDialogueAtIndex(int index)
    {
        dialogues.RemoveAt(index);
    }
}
