/// <summary>
/// One step of a role's story line in the story book: the same group of story icons and paths as
/// the story list's GroupStoryIcon.
/// </summary>
public class RoleStoryGroupItem : GroupStoryIcon
{
}
