/// <summary>
/// Extends dr.InAppProduct with one extra public string field, _FacebookProductURL.
/// </summary>
public class InAppProduct : dr.InAppProduct
{
	public string _FacebookProductURL;
}
