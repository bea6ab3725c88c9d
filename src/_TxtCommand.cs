/// <summary>
/// Text table that SetTxtLanguage reads as TxtCommand[ID].txtLanguage[languageID].mytxt, so each
/// text entry holds one string per language.
/// </summary>
public class _TxtCommand
{
    public _TxtLanguage[] TxtCommand { get; set; }
}
public class _TxtLanguage
{
    public _Txt[] txtLanguage { get; set; }
}
public class _Txt
{
    public string mytxt { get; set; }
}
