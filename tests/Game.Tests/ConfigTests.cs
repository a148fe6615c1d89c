/*
 * Checks the static config table cache: a full JSON load fills the role table with entries that
 * can be fetched by id, loading a missing file leaves the count unchanged, and Reset empties the
 * table until the role file is loaded again.
 */
using System.Linq;
using Xunit;

public class ConfigTests
{
    [Fact]
    public void TablesLoadWholeReloadAfterResetAndAMissingFileLeavesThemAsTheyAre()
    {
        ConfigLoader.LoadFromJson(false);
        int roles = ConfigModel<RoleConfig>.Count();
        Assert.True(roles > 0);
        RoleConfig first = ConfigModel<RoleConfig>.Datas.Values.First();
        Assert.Same(first, ConfigModel<RoleConfig>.Get(first.role_id.ToString()));

        ConfigModel<RoleConfig>.LoadFromFile("no_such_table", false);
        Assert.Equal(roles, ConfigModel<RoleConfig>.Count());

        ConfigModel<RoleConfig>.Reset();
        Assert.Equal(0, ConfigModel<RoleConfig>.Count());
        Assert.Null(ConfigModel<RoleConfig>.Get(first.role_id, true));
        ConfigModel<RoleConfig>.LoadFromFile("role", false);
        Assert.Equal(roles, ConfigModel<RoleConfig>.Count());
    }
}
