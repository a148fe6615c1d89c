using System.Collections.Generic;

/// <summary>
/// Roles are the same when their ids are.
/// </summary>
public class RoleComparer : IEqualityComparer<RoleModel>
{
    public bool Equals(RoleModel x, RoleModel y)
    {
        if (x == null || y == null)
        {
            return x == y;
        }
        return x.id == y.id;
    }

    public int GetHashCode(RoleModel obj)
    {
        return obj == null || obj.id == null ? 0 : obj.id.GetHashCode();
    }
}
