// Stand-in for the engine's store-specific purchasing settings and extensions (UnityEngine.Purchasing): they keep values and buy nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public static class GooglePlay { public const string Name = "GooglePlay"; }
	public static class AppleAppStore { public const string Name = "AppleAppStore"; }

	public enum CloudMoolahMode { AlwaysSucceed }
	public enum SamsungAppsMode { AlwaysSucceed }
	public enum LoginResultState { LoginSucceed }
	public enum RequestPayOutState { RequestPayOutSucceed }
	public enum RestoreTransactionIDState { NotKnown, RestoreFailed }
	public enum FastRegisterError { }
	public enum ValidateReceiptState { }

	public interface IMicrosoftConfiguration { bool useMockBillingSystem { get; set; } }
	public interface IGooglePlayConfiguration { void SetPublicKey(string key); }
	public interface IAmazonConfiguration { void WriteSandboxJSON(List<ProductDefinition> products); }
	public interface ISamsungAppsConfiguration { void SetMode(SamsungAppsMode mode); }
	public interface ITizenStoreConfiguration { void SetGroupId(string group); }
	public interface IMoolahConfiguration
	{
		string appKey { get; set; }
		string hashKey { get; set; }
		void SetMode(CloudMoolahMode mode);
	}

	public interface IAppleExtensions
	{
		void RegisterPurchaseDeferredListener(Action<Product> callback);
		void RestoreTransactions(Action<bool> callback);
	}
	public interface ISamsungAppsExtensions { void RestoreTransactions(Action<bool> callback); }
	public interface IMicrosoftExtensions { void RestoreTransactions(); }
	public interface IMoolahExtension
	{
		void FastRegister(string password, Action<string> registerSucceed, Action<FastRegisterError, string> registerFailed);
		void Login(string userName, string password, Action<LoginResultState, string> loginResult);
		void RequestPayOut(string transactionId, Action<string, RequestPayOutState, string> result);
		void RestoreTransactionID(Action<RestoreTransactionIDState> result);
		void ValidateReceipt(string transactionId, string receipt, Action<string, ValidateReceiptState, string> result);
	}

	// takes what the game configures; no store reads it
	class StoreConfiguration : IMicrosoftConfiguration, IGooglePlayConfiguration, IAmazonConfiguration,
		ISamsungAppsConfiguration, ITizenStoreConfiguration, IMoolahConfiguration
	{
		public bool useMockBillingSystem { get; set; }
		public string appKey { get; set; }
		public string hashKey { get; set; }
		public void SetPublicKey(string key) { }
		public void WriteSandboxJSON(List<ProductDefinition> products) { }
		public void SetMode(SamsungAppsMode mode) { }
		public void SetMode(CloudMoolahMode mode) { }
		public void SetGroupId(string group) { }
	}

	// restoring reports success with nothing bought; no purchase is deferred; the Cloud Moolah calls never answer
	class StoreExtensions : IExtensionProvider, IAppleExtensions, ISamsungAppsExtensions, IMicrosoftExtensions, IMoolahExtension
	{
		public T GetExtension<T>() { return (T)(object)this; }

		public void RegisterPurchaseDeferredListener(Action<Product> callback) { }
		public void RestoreTransactions(Action<bool> callback) { callback(true); }
		/// <summary>
		/// In this stub the Microsoft restore returns without doing anything; in Unity IAP each
		/// restored purchase comes back through ProcessPurchase.
		/// </summary>
		public void RestoreTransactions() { }
		public void FastRegister(string password, Action<string> registerSucceed, Action<FastRegisterError, string> registerFailed) { }
		public void Login(string userName, string password, Action<LoginResultState, string> loginResult) { }
		public void RequestPayOut(string transactionId, Action<string, RequestPayOutState, string> result) { }
		public void RestoreTransactionID(Action<RestoreTransactionIDState> result) { }
		public void ValidateReceipt(string transactionId, string receipt, Action<string, ValidateReceiptState, string> result) { }
	}
}
