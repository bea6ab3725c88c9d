/// <summary>
/// Holds an array of _PlanePrice entries, each giving a Price, Name, Blood, Speed and Synopsis.
/// </summary>
public class _PlaneData
{
    public _PlanePrice[] PlaneData { get; set; }
}
public class _PlanePrice
{
    public int Price { get; set; }
    public string Name { get; set; }
    public int Blood { get; set; }
    public int Speed { get; set; }
    public string Synopsis { get; set; }
}
