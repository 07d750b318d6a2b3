using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests {
	static GameObject Find (string name) { return Engine.objects.First (o => o.name == name); }

	[Fact]
	public void TimerCountsDownFrom30 () {
		Program.Build (false);
		Program.Run ("1");
		Assert.Equal ("30", Find ("Timer").GetComponent<Text> ().text);
		Program.Run ("100");
		Assert.Equal ("28", Find ("Timer").GetComponent<Text> ().text);
	}
}
