/*
 * Chooses how much of a date History.Filter compares: the year, the year and month, or the whole
 * day.
 */
namespace Model
{
    public enum DateFilter
    {
        Year,
        Month,
        Day
    }
}
