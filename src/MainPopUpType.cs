/// <summary>
/// The main scene's popups by type. MainUIManager's Show/HidePopupPanel take it but open nothing;
/// the popups are loaded as prefabs instead.
/// </summary>
public enum MainPopUpType
{
}
