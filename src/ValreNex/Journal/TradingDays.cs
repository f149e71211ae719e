/*
 * Works out a fixed yearly set of market holidays and uses them to find or count weekdays that are
 * not holidays. GetTradingHolidays builds a date-to-name map for one year. IsTradingHoliday tests
 * a single date by recomputing only the rule for that date's month. Both rely on NumWeekdayOfMonth
 * for nth-weekday rules, RoundToWeekday to move fixed dates off weekends, and GetEaster for Good
 * Friday. CalculateTradingDays and NextTradingDay walk one day at a time through these tests, and
 * no method keeps state between calls.
 */
using System;
using System.Collections.Generic;

namespace ValreNex.Journal
{
    public static class TradingDays
    {
        public static Dictionary<DateTime, string> GetTradingHolidays(int year)
        {
            Dictionary<DateTime, string> aHolidays = new Dictionary<DateTime, string>();

            DateTime d = new DateTime(year, 1, 1);
            // A Sunday New Year moves to Monday the 2nd, while a Saturday one adds no entry at
            // all; IsTradingHoliday's January case follows the same rule.
            if (d.DayOfWeek == DayOfWeek.Sunday)
            {
                aHolidays.Add(RoundToWeekday(d), "New Years Day");
            }
            else if (d.DayOfWeek != DayOfWeek.Saturday)
            {
                aHolidays.Add(d, "New Years Day");
            }

            // Third Monday of January; the arguments are count, weekday, month, year in that
            // order.
            aHolidays.Add(NumWeekdayOfMonth(3, DayOfWeek.Monday, 1, year), "Martin Luther King Day");
            aHolidays.Add(NumWeekdayOfMonth(3, DayOfWeek.Monday, 2, year), "President's Day");
            // Two days before Easter Sunday: for 2024, GetEaster gives March 31, so this adds
            // March 29.
            aHolidays.Add(GetEaster(year).AddDays(-2), "Good Friday");
            // A count of 5 is meant to reach the last Monday, since NumWeekdayOfMonth stops in the
            // month's final week. May 2024 has only four Mondays, so this gives May 27.
            aHolidays.Add(NumWeekdayOfMonth(5, DayOfWeek.Monday, 5, year), "Memorial Day");
            aHolidays.Add(RoundToWeekday(new DateTime(year, 7, 4)), "Independence Day");
            aHolidays.Add(NumWeekdayOfMonth(1, DayOfWeek.Monday, 9, year), "Labor Day");
            aHolidays.Add(NumWeekdayOfMonth(4, DayOfWeek.Thursday, 11, year), "Thanksgiving");
            aHolidays.Add(RoundToWeekday(new DateTime(year, 12, 25)), "Christmas");
            
            return aHolidays;
        }

        public static int CalculateTradingDays(DateTime startDate, DateTime endDate)
        {
            int iTradingDays = 0;

            // The start date is counted and the end date is not, so this gives 0 when start is on
            // or after end. For Jan 1 to Jan 8 2024 the Monday holiday is skipped and Jan 2–5 give
            // 4.
            if (startDate < endDate)
            {
                while (startDate.Date != endDate.Date)
                {
                    if (startDate.DayOfWeek != DayOfWeek.Saturday && startDate.DayOfWeek != DayOfWeek.Sunday)
                    {
                        if (!IsTradingHoliday(startDate))
                        {
                            iTradingDays++;
                        }
                    }
                    startDate = startDate.AddDays(1);
                }
            }
            return iTradingDays;
        }

        public static int ThirdFriday(int year, int month)
        {
            // Returns only the day number; for January 2024 the Fridays fall on 5, 12 and 19, so
            // this gives 19.
            DateTime monthDate = TradingDays.NumWeekdayOfMonth(3, DayOfWeek.Friday, month, year);
            return monthDate.Day;
        }

        public static DateTime NumWeekdayOfMonth (int count, DayOfWeek weekDay, int month, int year)
        {
            DateTime retVal = new DateTime(year, month, 1);
            // The 1st counts as the first occurrence when it already falls on the wanted weekday.
            int weekdayCount = retVal.DayOfWeek == weekDay ? 1 : 0;
            if (weekdayCount != count)
            {
                while (true)
                {
                    retVal = retVal.AddDays(1);
                    if (retVal.DayOfWeek == weekDay)
                    {
                        weekdayCount++;
                        // A match past DaysInMonth - 7 must be the month's last such weekday, so
                        // the loop also ends there when count is larger than the number of
                        // occurrences.
                        if (weekdayCount == count || retVal.Day > DateTime.DaysInMonth(year, month) - 7)
                        {
                            break;
                        }
                    }
                }
            }

            return retVal;
        }

        public static bool IsTradingHoliday(DateTime date)
        {
            bool retVal = false;
            
            switch (date.Month)
            {
                case 1:
                    DateTime d = new DateTime(date.Year, 1, 1);
                    // Because && binds tighter than ||, the Saturday test limits only the New Year
                    // check and not the third-Monday check.
                    if (d.DayOfWeek != DayOfWeek.Saturday && date == TradingDays.RoundToWeekday(d) || date == TradingDays.NumWeekdayOfMonth(3, DayOfWeek.Monday, date.Month, date.Year))
                    {
                        retVal = true;
                    }

                    break;
                case 2:
                    if (date == TradingDays.NumWeekdayOfMonth(3, DayOfWeek.Monday, date.Month, date.Year))
                    {
                        retVal = true;
                    }
                    break;
                // Good Friday can fall in March or April, so both months share the Easter test.
                case 3:
                case 4:
                    if (date.AddDays(2) == GetEaster(date.Year))
                    {
                        retVal = true;
                    }
                    break;
                case 5:
                    if (date == TradingDays.NumWeekdayOfMonth(5, DayOfWeek.Monday, date.Month, date.Year))
                    {
                        retVal = true;
                    }
                    break;
                case 7:
                    if (date == TradingDays.RoundToWeekday(new DateTime(date.Year, 7, 4)))
                    {
                        retVal = true;
                    }
                    break;
                case 9:
                    if (date == TradingDays.NumWeekdayOfMonth(1, DayOfWeek.Monday, date.Month, date.Year))
                    {
                        retVal = true;
                    }
                    break;
                case 11:
                    if (date == TradingDays.NumWeekdayOfMonth(4, DayOfWeek.Thursday, date.Month, date.Year))
                    {
                        retVal = true;
                    }
                    break;
                case 12:
                    // Months not listed here, such as June, have no holiday and keep the false
                    // result.
                    if (date == TradingDays.RoundToWeekday(new DateTime(date.Year, 12, 25)))
                    {
                        retVal = true;
                    }
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// A weekday that is no exchange holiday.
        /// </summary>
        public static bool IsTradingDay(DateTime date)
        {
            // Taking date.Date means a time of day does not affect the holiday comparisons.
            return date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday && !IsTradingHoliday(date.Date);
        }

        /// <summary>
        /// The first trading day on or after the date.
        /// </summary>
        public static DateTime NextTradingDay(DateTime date)
        {
            // Returns the input unchanged, time included, if it is already a trading day;
            // otherwise it steps past weekends and holidays.
            while (!IsTradingDay(date))
            {
                date = date.AddDays(1);
            }
            return date;
        }

        public static DateTime RoundToWeekday(DateTime date)
        {
            // Saturday moves back to Friday and Sunday forward to Monday: July 4 2026 is a
            // Saturday, so it becomes July 3.
            if (date.DayOfWeek == DayOfWeek.Saturday)
            {
                return date.AddDays(-1);
            }
            if (date.DayOfWeek == DayOfWeek.Sunday)
            {
                return date.AddDays(1);
            }
            return date;
        }

        public static DateTime GetEaster(int year) 
        {
            // Uses the well-known anonymous Gregorian computus for Easter Sunday; for 2024 it
            // gives h = 4 and L = 5.
            int a = year % 19;
            int b = year / 100;
            int c = year % 100;
            int d = b / 4;
            int e = b % 4;
            int f = (b + 8) / 25;
            int g = (b - f + 1) / 3;

            int h = ((19 * a) + b - d - g + 15) % 30;

            int i = c / 4;
            int k = c % 4;
            int L = (32 + (2 * e) + (2 * i) - h - k) % 7;
            int m = (a + (11 * h) + (22 * L)) / 451;

            // p is the month (3 or 4) and q is the zero-based day: 123 / 31 = 3 and 123 % 31 = 30,
            // which gives March 31.
            int p = (h + L - (7 * m) + 114) / 31;
            int q = (h + L - (7 * m) + 114) % 31;

            int day = q + 1;
            int month = p;
            int year1 = year;

            return new DateTime(year1, month, day);
        }

    }

}
