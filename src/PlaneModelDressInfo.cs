/*
 * Holds a dress choice with ID 19 by default and three colour slots built from (255,0,0,255),
 * (0,255,0,255) and (0,0,255,255).
 */
using UnityEngine;

public class PlaneModelDressInfo
{
    public int dressID = 19;
    public PlaneModelColor colorR;
    public PlaneModelColor colorG;
    public PlaneModelColor colorB;

    public PlaneModelDressInfo()
    {
        dressID = 19;
        colorR = new PlaneModelColor( 255,0,0,255 );
        colorG = new PlaneModelColor(0, 255, 0, 255);
        colorB = new PlaneModelColor(0, 0, 255, 255);
    }
}
