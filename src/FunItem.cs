/// <summary>
/// Global-namespace fun item; all behaviour comes from dr.FunItem.
/// </summary>
public class FunItem : dr.FunItem
{
}
