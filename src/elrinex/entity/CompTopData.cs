/*
 * Serializable top-screen data holding six campaign cost rates named by operation, plus an element
 * rate, all as doubles.
 */
namespace elrinex.entity
{
    /// <summary>
    /// 合成トップ画面データ
    /// </summary>
    [System.Serializable]
    public class CompTopData
    {
        public double campaignCompCostRate;
        public double campaignEvolCostRate;
        public double campaignOverCostRate;
        public double campaignVirtueCostRate;
        public double campaignOrbCostRate;
        public double campaignAbilityCostRate;
        public double elementRate;
    }
}
