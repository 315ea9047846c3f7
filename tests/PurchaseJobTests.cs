using System.Reflection;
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

	static void StepUntil(System.Func<bool> done, string what)
	{
		for (int i = 0; i < 2000 && !done(); i++) {
			EngineLoop.Step();
			System.Threading.Thread.Sleep(2);
		}
		Assert.True(done(), what + " never came (see the log)");
	}

	// The home's resume check sets the store up from the server's purchase list; the gem shop shows its
	// packs; the pack bought goes to the store, which declines it: the purchase ends cancelled, no gems come.
	[Fact]
	public void Purchase_GemPackDeclinedByTheStoreAddsNoGems()
	{
		f.NewSession();
		CiapManager iap = CiapManager.Instance;
		iap.ResumeCheck();
		StepUntil(iap.IsEndResumeCheck, "the end of the home's resume check");
		Assert.True(iap.IsSuccessSetup());

		CpurchaseView shop = CpurchaseView.Instance;
		FieldInfo state = typeof(CpurchaseView).GetField("_state", BindingFlags.NonPublic | BindingFlags.Instance);
		CsaveData.Shop = true;
		shop.Open(CpurchaseView.eType.purchase);
		StepUntil(() => state.GetValue(shop).ToString() == "start", "the gem shop's list");
		// What the pack's buy button does (CpurchaseView.cs:696).
		Assert.True(iap.Buy(Assert.Single(Cserver.purchaseResponse.purchaseData).productId));
		Assert.True(iap.IsEndBuy());
		Assert.True(iap.IsCancelBuy());
		Assert.False(iap.IsSuccessBuy());
		shop.Close();

		Cserver.ReceiveGetPlayerInfo();
		f.Ok("player info");
		Assert.Equal(0, CuserStatus.GetUserData().payDia);
		Assert.Equal(0, CuserStatus.GetUserData().freeDia);
	}
}
