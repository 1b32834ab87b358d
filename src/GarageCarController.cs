using UnityEngine;

/// <summary>
/// Keeps the car shown on the podium (this object). It starts with the inventory's current car.
/// </summary>
public class GarageCarController : MonoBehaviour
{
    public static GarageCarController Instance { get; private set; }

    [HideInInspector]
    public CarBuyableItemView currentCar;

    public CarResources CarResources
    {
        get { return currentCar.carResources; }
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        RevertBack();
    }

    public void RevertBack()
    {
        Show(DataModel.Inventory.CurrentCar);
    }

    public void Show(CarBuyableItem car)
    {
        AssetsLoader.Load<CarBuyableItemView>(car.id, view => Show(view, car));
    }

    /// <summary>
    /// Replaces the shown car with a copy of the view's model that carries car and its parts.
    /// </summary>
    public void Show(CarBuyableItemView view, CarBuyableItem car)
    {
        if (currentCar != null) Destroy(currentCar.gameObject);
        currentCar = (CarBuyableItemView)Instantiate(view);
        currentCar.transform.parent = transform;
        currentCar.transform.localPosition = Vector3.zero;
        currentCar.transform.localRotation = Quaternion.identity;
        currentCar.CarBuyableItem = car;
        car.Preview(currentCar.carResources);
    }
}
