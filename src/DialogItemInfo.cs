/// <summary>
/// One dialog line. The parameterized constructor leaves dialogID at 1 and sets photoPosition to 0
/// by default, not the field's 1.
/// </summary>
public class DialogItemInfo
{
    public int dialogID = 1;
    public int npcID = 1;
    public string dialogContent = "前方发生紧急事故，请火速前往调救援！";
    public int photoPosition = 1;

    public DialogItemInfo()
    {
    }

    public DialogItemInfo(int npcID, string dialogContent, int photoPosition = 0)
    {
        this.dialogContent = dialogContent;
        this.npcID = npcID;
        this.photoPosition = photoPosition;
    }
}
