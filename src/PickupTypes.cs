/// <summary>
/// The three pickup kinds; the example passes Star when a star is taken.
/// </summary>
public enum PickupTypes
{
    Green,
    Red,
    Star
}
