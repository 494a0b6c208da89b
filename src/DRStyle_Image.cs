using UnityEngine;

/// <summary>
/// Adds no members; all behaviour comes from dr.ui.Style_Image.
/// </summary>
public class DRStyle_Image : dr.ui.Style_Image
{
}
