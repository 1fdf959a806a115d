/*
 * An attribute holding one integer exposed as Pet, plus a plain pair of 64-bit x and y
 * coordinates.
 */
using System;

public class MyTypeAttribute : Attribute 
{ 
    protected int m_thePet;

    public MyTypeAttribute(int pet)
    { 
        m_thePet = pet;
    }
    public int Pet
    {
        get { return m_thePet; }
        set { this.m_thePet = value; }
    }
}

public struct POINT
{
    public long x;
    public long y;

    public POINT(long X, long Y)
    {
        x = X;
        y = Y;
    }
}
