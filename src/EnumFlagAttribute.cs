/*
 * A PropertyAttribute with no data that only tags fields for a matching inspector property drawer.
 */
using UnityEngine;

public class EnumFlagAttribute : PropertyAttribute
{
    public EnumFlagAttribute() { }
}
