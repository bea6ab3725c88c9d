/// <summary>
/// Four integer color channels. The four-argument constructor clamps each channel to the range 0 to
/// 255, so (300, -5, 128, 255) is stored as (255, 0, 128, 255). Fields assigned directly are not
/// clamped. ToString prints the channels as (r,g,b,a).
/// </summary>
public class PlaneModelColor  
{
    public int r;
    public int g;
    public int b;
    public int a;

    public PlaneModelColor()
    {
        r = 0;
        g = 0;
        b = 0;
        a = 0;
    }

    public PlaneModelColor(int r, int g, int b, int a)
    {
        if(r < 0)
        {
            r = 0;
        }
        else if(r > 255)
        {
            r = 255;
        }
        this.r = r;

        if(g < 0)
        {
            g = 0;
        }
        else if(g > 255)
        {
            g = 255;
        }
        this.g = g;

        if(b < 0)
        {
            b = 0;
        }
        else if(b > 255)
        {
            b = 255;
        }
        this.b = b;

        if(a < 0)
        {
            a = 0;
        }
        else if(a > 255)
        {
            a = 255;
        }
        this.a = a;
    }

    public override string ToString()
    {
        return "(" + r + "," + g + "," + b + "," + a + ")";
    }
}
