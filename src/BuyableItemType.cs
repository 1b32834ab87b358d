// The names are the Resources folders under "Garage/" and the prefixes of item ids ("CarAstar").
public enum BuyableItemType
{
    Car,
    Disk,
    Color,
    Upgrade
}
