/*
 * Marker of the gift-box logic (GiftContral); nothing is called through it.
 */
public interface IGiftLogic
{
}
