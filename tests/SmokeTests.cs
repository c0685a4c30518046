using Xunit;

public class SmokeTests : GameTest
{
    [Fact]
    public void M1_SplashLoadsTheMenu()
    {
        Program.Start();
        Play("wait 4.9");
        Assert.Equal(0, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Play("wait 0.2");
        Assert.Equal("RGF_Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void D1_TruckLevel()
    {
        Level(2, 3, 4);
        Assert.True(UnityEngine.GameObject.Find("Truck4").activeSelf);
        Assert.Equal(140f, GameManager.Instance.totaltime);
    }
}
