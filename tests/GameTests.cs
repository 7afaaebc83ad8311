// Each test plays the game through the engine stand-in's frames and key presses. The stand-in
// keeps one scene and the scripts keep static state, so the tests in this one class run in turn.
public class GameTests
{
    [Xunit.Fact]
    public void ConsoleProDebugWritesItsCommandsAndClears()
    {
        UnityEngine.Debug.Log("before");
        ConsoleProDebug.Watch("Lives", "3");
        ConsoleProDebug.LogToFilter("Hit", "Combat");
        ConsoleProDebug.Search("Miss");

        System.Collections.Generic.List<string> console = UnityEngine.Engine.Console;
        Xunit.Assert.Equal("Lives : 3\nCPAPI:{\"cmd\":\"Watch\" \"name\":\"Lives\"}", console[^3]);
        Xunit.Assert.Equal("Hit\nCPAPI:{\"cmd\":\"Filter\" \"name\":\"Combat\"}", console[^2]);
        Xunit.Assert.Equal("\nCPAPI:{\"cmd\":\"Search\" \"text\":\"Miss\"}", console[^1]);

        ConsoleProDebug.Clear();
        Xunit.Assert.Empty(console);
    }
}
