public enum CoinDestroyReason
{
    DELETE_ALL,
    PLAYER_PICKUP,
    RECYCLING_TILE
}
