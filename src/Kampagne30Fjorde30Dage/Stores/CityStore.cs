/*
 * Keeps the loaded fjords in one list that every injection of the singleton shares.
 */
using Kampagne30Fjorde30Dage.Models;

namespace Kampagne30Fjorde30Dage.Stores;

public class CityStore
{
    public List<CityDto> Cities { get; set; } = new();
}
