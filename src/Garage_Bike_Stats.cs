/*
 * Holds one bike's garage data: its unlock price, per-part upgrade levels and prices, and the
 * PlayerPrefs keys where its state is saved. Each time the object is enabled, the levels and the
 * lock state are reloaded from those keys, so the inspector values for them are replaced.
 */
using UnityEngine;

public class Garage_Bike_Stats : MonoBehaviour
{
	[System.Serializable]
	public class StatsAndPrices
	{
		public int unlockPrice;

		[Tooltip("can be 0,1,2 and 3")]
		public int bikeEngineLevel;

		public int bikeBrakesLevel;

		public int bikeTyresLevel;

		[Tooltip("The name of playerPref that stores wheteher the bike is locked or not?")]
		public string bikeLockPF;

		[Tooltip("The Name of playerPref that stores the level of engine upgrade")]
		public string engineUGPF;

		[Tooltip("The Name of playerPref that stores the level of brakes upgrade")]
		public string brakesUGPF;

		[Tooltip("The Name of playerPref that stores the level of tyres upgrade")]
		public string tyresUGPF;

		[Tooltip("The price at which the upgrading of parts starts")]
		public int baseUpgradePrice;

		[Tooltip("The price for level2 upgrading")]
		public int firstUpgradePrice;

		[Tooltip("The price for level3 upgrading")]
		public int secondUpgradePrice;
	}

	public string bikeName;

	public StatsAndPrices Prices_Upgrades;

	public Transform engineView;

	public Transform tyreView;

	public Transform handlingView;

	public bool lockedInitially;

	private void OnEnable()
	{
		// GetInt returns 0 for a missing key, so a bike that was never upgraded reads level 0.
		Prices_Upgrades.bikeEngineLevel = PlayerPrefs.GetInt(Prices_Upgrades.engineUGPF);
		Prices_Upgrades.bikeBrakesLevel = PlayerPrefs.GetInt(Prices_Upgrades.brakesUGPF);
		Prices_Upgrades.bikeTyresLevel = PlayerPrefs.GetInt(Prices_Upgrades.tyresUGPF);
		// No lock key means unlocked; otherwise a stored 0, which includes a missing key, means
		// locked, and any other value means unlocked.
		if (string.IsNullOrEmpty(Prices_Upgrades.bikeLockPF))
		{
			lockedInitially = false;
		}
		else if (PlayerPrefs.GetInt(Prices_Upgrades.bikeLockPF) == 0)
		{
			lockedInitially = true;
		}
		else
		{
			lockedInitially = false;
		}
	}
}
