/// <summary>
/// Global DR_Achievement type; every member comes from dr.Achievement unchanged.
/// </summary>
public class DR_Achievement : dr.Achievement
{
}
