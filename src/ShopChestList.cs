using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Holds the three chest types with built-in rewards and prices. Any price list saved in
/// PlayerPrefs is applied over them on first access. Each chest's owned count lives in
/// ShopChestPref under its index, and getAvailableChest returns the first chest whose count is
/// above zero.
/// </summary>
public static class ShopChestList
{
    static string ChestPriceKey = "ChestPrice";
    
    static Chest[] _chests;
    public static Chest[] chests
    {
        get
        {
            if (_chests == null)
            {
                _chests = new Chest[]
                {
                    new Chest()
                    {
                        index = 0,
                        NameID = "Chest 1",
                        Name = "Chest 1",
                        RewardCoin = 1000,
                        RewardChampion = 20,
                        ResourceImage = "Chest 1",
                        price = 100,
                    },
                    new Chest()
                    {
                        index = 1,
                        NameID = "Chest 2",
                        Name = "Chest 2",
                        RewardCoin = 2500,
                        RewardChampion = 40,
                        ResourceImage = "Chest 2",
                        price = 200,
                    },
                    new Chest()
                    {
                        index = 2,
                        NameID = "Chest 3",
                        Name = "Chest 3",
                        RewardCoin = 4000,
                        RewardChampion = 60,
                        ResourceImage = "Chest 3",
                        price = 300,
                    },
                };

                // _chests is assigned before this call, so the chests getter it uses returns the
                // new array instead of rebuilding it.
                updatePriceInformation(getPriceInformation());
            }

            return _chests;
        }
    }
    
    public static GlobalCoinFunction.ChestItem[] getPriceInformation()
    {
        // JsonUtility does not parse a bare top-level array, so the list is saved inside an object;
        // a missing or empty list falls back to an empty array, which keeps the defaults.
        var informations = JsonUtility.FromJson<ChestItemArray>(PlayerPrefs.GetString(ChestPriceKey, "{}")).value;

        if (informations == null || informations.Length == 0)
        {
            return new GlobalCoinFunction.ChestItem[] { };
        }

        return informations;
    }

    public static void setPriceInformation(GlobalCoinFunction.ChestItem[] informations)
    {
        // Saving also applies the list to the chests in memory at once.
        PlayerPrefs.SetString(ChestPriceKey, JsonUtility.ToJson(new ChestItemArray() { value = informations }));
        PlayerPrefs.Save();

        updatePriceInformation(informations);
    }

    static private void updatePriceInformation(GlobalCoinFunction.ChestItem[] informations)
    {
        // Only as many chests as the list covers are overwritten: a list of 2 entries updates
        // chests 0 and 1, and chest 2 keeps its defaults.
        for (var i = 0; i < Mathf.Min(chests.Length, informations.Length); i++)
        {
            chests[i].RewardCoin = informations[i].Coin;
            chests[i].price = informations[i].DiamondPrice;
            chests[i].RewardChampion = informations[i].ArmorPercentage;
        }
    }

    public static Chest getAvailableChest()
    {
        // Chests are checked in array order, so chest 1 is chosen over chest 3 when both are
        // owned.
        foreach (var chest in chests)
        {
            if (chest.getNumber() > 0)
                return chest;
        }

        return null;
    }

    [System.Serializable]
    class ChestItemArray
    {
        public GlobalCoinFunction.ChestItem[] value;
    }

    public class Chest
    {
        public int index;
        public string NameID;
        public string Name;
        public string ResourceImage;
        public int RewardCoin;
        /// <summary>
        /// A percentage from 0 to 100, compared against a random roll when the chest opens.
        /// </summary>
        public float RewardChampion;
        public int price;

        public int getNumber()
        {
            return ShopChestPref.getChest(index);
        }

        public void addNumber(int add)
        {
            ShopChestPref.addChest(index, add);
        }

        public void Open()
        {
            OpenChestPopupController.OpenChest(this);
        }

        public Sprite getImage()
        {
            return Resources.Load<Sprite>(ResourceImage);
        }

        public Sprite getImageOpen()
        {
            // The open sprite is loaded from the closed sprite's resource name followed by "
            // Open".
            return Resources.Load<Sprite>(ResourceImage + " Open");
        }
    }
}
