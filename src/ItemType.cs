/// <summary>
/// Enumerates four item kinds, numbered 0 to 3 in declared order.
/// </summary>
public enum ItemType { Gold, Cash, RemoveAds, UnlockAll }
