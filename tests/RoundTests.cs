using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
	InGameLevel level;

	public RoundTests() { level = InGameLevel.Register(); }

	public override void Dispose() { InGameLevel.Quit(); base.Dispose(); }

	[Fact]
	public void Smoke()
	{
		PlayerPrefs.SetInt("EasyScore", 5);
		level.Play();
		Host.Frame();
		Assert.Equal("5", level.HiScore.Text);
		Host.Run(4f);
		System.Console.WriteLine(level.Avatar.Meters + " " + level.Avatar.Root.transform.position + " " + level.Avatar.Root.velocity + " blocks " + string.Join(",", System.Linq.Enumerable.Select(level.ActiveBlocks, b => b.name + b.transform.position.y)));
		level.Avatar.Root.isKinematic = true;
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "GameOver", 400));
		System.Console.WriteLine(level.Params.Pop() + " " + level.Params.Pop() + " " + level.Params.Pop()+ " " + level.Params.Pop()+ " " + level.Params.Pop() + " " + PlayerPrefs.GetInt("EasyScore"));
	}
}
