using UnityEngine;

/// <summary>
/// The plane-colour popup (Prefabs/MainUI/changeColor/UIChangeColor), taken from the pool by
/// MainPanelController. A choice sets the player's dress and tint and retints the menu's model; the
/// next fight's plane reads the same dress when it starts. Nothing saves the choice between runs.
/// </summary>
public class ChangeColorController : MonoBehaviour
{
    // Dress ids 1-19 have a texture (Color_Dress/Dress1001-1019); the first choice is the default
    // look, dress 19 in pure red, green and blue.
    private PlaneModelDressInfo[] dressInfoList =
    {
        new PlaneModelDressInfo(),
        new PlaneModelDressInfo
        {
            dressID = 5,
            colorR = new PlaneModelColor(255, 200, 0, 255),
            colorG = new PlaneModelColor(255, 255, 255, 255),
            colorB = new PlaneModelColor(40, 40, 40, 255)
        },
        new PlaneModelDressInfo
        {
            dressID = 12,
            colorR = new PlaneModelColor(0, 160, 255, 255),
            colorG = new PlaneModelColor(200, 200, 200, 255),
            colorB = new PlaneModelColor(255, 80, 160, 255)
        },
    };

    public void OnButtonDressClick(int index)
    {
        PlayerInfo.Instance.playerPlaneModelDressInfo = dressInfoList[index];
        PlaneModelController.Instance.ChangeColor(PlayerInfo.Instance.playerPlaneModelDressInfo);
    }

    public void OnButtonCloseClick()
    {
        PoolManager.Instance.ReturnObject(gameObject);
    }
}
