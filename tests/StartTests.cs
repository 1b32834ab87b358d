using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartGivesTheNewPlayerHisDefaults()
	{
		GameHost.NewWorld();
		GameHost.Boot();
		Assert.Equal("Player", DataModel.PlayerInfo.PlayerName);
		Assert.Equal(500, (int)DataModel.PlayerInfo.Gold);
		Assert.Equal("CarAstar", DataModel.Inventory.CurrentCar.id);
	}
}
