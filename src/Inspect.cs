/*
 * Marker attribute with no members, usable on any kind of code element.
 */
using System;

[AttributeUsage(AttributeTargets.All)]
public class Inspect : Attribute
{
    public Inspect()
    {
    }
}
