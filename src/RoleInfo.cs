/*
 * Plain role record with defaults for the ID, display name and photo ID.
 */
using JsonFx.Json;

public class RoleInfo
{
    public int roleID = 1;
    public string roleName = "冰冰";
    public int photoID = 1;

    public RoleInfo()
    {
    }
}
