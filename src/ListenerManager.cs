/*
 * Each event is one static instance, created when the class is first used and shared by every
 * caller, so a listener added with AddListener stays attached across scene loads until it is
 * removed.
 */
using UnityEngine.Events;

/// <summary>
/// The game's events: landings, pickups and stage goals raised by GameManager1, heard by GameManager1, StageUI and SmoothCamera2D.
/// </summary>
public static class ListenerManager
{
    /// <summary>
    /// Closed subclasses of the generic UnityEvent give each typed event a named, concrete type.
    /// </summary>
    public class SuccessEvent : UnityEvent<SuccessType> { }

    public class BoolEvent : UnityEvent<bool> { }

    public static UnityEvent onAdd1Diamond = new UnityEvent();
    public static UnityEvent onskyAward = new UnityEvent();
    public static UnityEvent onTable = new UnityEvent();
    public static UnityEvent onChangeMusic = new UnityEvent();
    public static UnityEvent doUpdateSmoothCamera = new UnityEvent();
    public static SuccessEvent onWhitePoint = new SuccessEvent();
    public static BoolEvent onObstacle = new BoolEvent();
    public static UnityEvent OnStage1 = new UnityEvent();
    public static UnityEvent OnStage2 = new UnityEvent();
    public static UnityEvent OnStage3 = new UnityEvent();
    public static UnityEvent OnStage4 = new UnityEvent();
    public static UnityEvent OnStage5 = new UnityEvent();
    public static UnityEvent OnStage6 = new UnityEvent();
}
