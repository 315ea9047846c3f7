using UnityEngine;
using Xunit;

// The gem purchase as the home and the gem shop run it, through CiapManager and the billing stand-in.
[Collection("Network")]
public class PurchaseJobTests
{
	readonly ServerFixture f;
	public PurchaseJobTests(ServerFixture f)
	{
		this.f = f;
	}

	// The home's resume check sets the store up from the server's purchase list; the shop's buy of a gem
	// pack goes to the store, which declines it: the purchase ends cancelled and no gems come.
	[Fact]
	public void Purchase_GemPackDeclinedByTheStoreAddsNoGems()
	{
		f.NewSession();
		CiapManager iap = CiapManager.Instance;
		iap.ResumeCheck();
		for (int i = 0; i < 2000 && !iap.IsEndResumeCheck(); i++) {
			EngineLoop.Step();
			System.Threading.Thread.Sleep(2);
		}
		Assert.True(iap.IsEndResumeCheck(), "the resume check never ended (see the log)");
		Assert.True(iap.IsSuccessSetup());
		Assert.True(iap.Buy(Assert.Single(Cserver.purchaseResponse.purchaseData).productId));
		Assert.True(iap.IsEndBuy());
		Assert.True(iap.IsCancelBuy());
		Assert.False(iap.IsSuccessBuy());
		Cserver.ReceiveGetPlayerInfo();
		f.Ok("player info");
		Assert.Equal(0, CuserStatus.GetUserData().payDia);
		Assert.Equal(0, CuserStatus.GetUserData().freeDia);
	}
}
