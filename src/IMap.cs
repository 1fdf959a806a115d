/*
 * Marker of the map logic (MapContral); nothing is called through it.
 */
public interface IMap
{
}
