/// <summary>
/// The main scene's base panels. Main comes first, so it is DataManager's default panel.
/// </summary>
public enum MainBasePanelType
{
    Main,
    Stage
}
