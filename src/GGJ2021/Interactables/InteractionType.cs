/*
 * Kinds of interaction an object can offer, each with an explicit number.
 */
namespace GGJ2021.Interactables
{
    public enum InteractionType
    {
        None = 0,
        Move = 1,
        Pick = 2,
        Interact = 3,
        Talk = 4,
        Drag = 5
    }
}
