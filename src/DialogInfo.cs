/*
 * Collects the dialog rows that share one dialogID, in load order.
 */
using System.Collections.Generic;

public class DialogInfo
{
    public int dialogID;
    public List<DialogItemInfo> dialogItemList;

    public DialogInfo()
    {
        dialogItemList = new List<DialogItemInfo>();
    }
}
