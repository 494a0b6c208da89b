using UnityEngine;

/// <summary>
/// A plain image in a posted picture.
/// </summary>
public class Widget_Post_Image : Widget_Post
{
}
