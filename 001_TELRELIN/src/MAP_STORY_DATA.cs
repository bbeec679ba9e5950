/// <summary>
/// The story of a stage (DB map data's StoryData): DataTip lists only the stages that have one.
/// </summary>
public class MAP_STORY_DATA
{
}
