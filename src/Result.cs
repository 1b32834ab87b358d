/// <summary>
/// Pairs a reply value with error text; HasError treats a null value as failure too.
/// </summary>
public class Result<T>
{
    public Result(T value, string error = null)
    {
        this.value = value;
        this.error = error;
    }

    public T         value;
    public string    error;

    public bool HasError
    {
        get { return (string.IsNullOrEmpty(error) == false) || value == null; }
    }
}
