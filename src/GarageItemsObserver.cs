using UnityEngine;

namespace DataModelV1.GarageUpgrade
{
    /// <summary>
    /// Remembers in PlayerPrefs which shop items the player has looked at.
    /// </summary>
    public class GarageItemsObserver
    {
        private static GarageItemsObserver instance;

        public static GarageItemsObserver Instance
        {
            get { return instance ?? (instance = new GarageItemsObserver()); }
        }

        public bool IsNotWatched(string id)
        {
            return PlayerPrefs.GetInt("watched_" + id, 0) == 0;
        }

        public void Watch(string id)
        {
            PlayerPrefs.SetInt("watched_" + id, 1);
        }
    }
}
