namespace Levels.Level_TheLine
{
    /// <summary>
    /// The line shown in the customization preview. It runs and turns like the hero, apart from
    /// the game.
    /// </summary>
    public class LinePreviewCharacter : LineCharacter
    {
    }
}
