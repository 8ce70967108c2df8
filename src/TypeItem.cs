/*
 * Bit-flag item categories: ARMOR is 1 and WEAPON is 2, so both combine as 3.
 */
using System;

[Flags]
public enum TypeItem
{
    ARMOR = 1 << 0,
    WEAPON = 1 << 1
}
