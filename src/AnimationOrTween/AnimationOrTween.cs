/*
 * Enumerations for animation or tween playback: the direction, when to disable or enable the
 * target, and which input or lifecycle event starts it.
 */
namespace AnimationOrTween
{
    /// <summary>
    /// Reverse and Forward are -1 and 1, the same signs DisableCondition uses for its after-reverse
    /// and after-forward members.
    /// </summary>
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
        IgnoreDisabledState = 2,
    }

    public enum Trigger
    {
        None = 0,
        OnClick = 1,
        OnHover = 2,
        OnPress = 3,
        OnHoverTrue = 4,
        OnHoverFalse = 5,
        OnPressTrue = 6,
        OnPressFalse = 7,
        OnActivate = 8,
        OnActivateTrue = 9,
        OnActivateFalse = 10,
        OnDoubleClick = 11,
        OnSelect = 12,
        OnSelectTrue = 13,
        OnSelectFalse = 14,
        OnEnable = 15,
        OnDisable = 16,
    }
}
