/*
 * Declares SectorContainer in the global namespace as an empty subclass of dr.SectorContainer.
 */
using UnityEngine;

public class SectorContainer : dr.SectorContainer
{      
}
