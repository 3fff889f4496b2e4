using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using Itenso.TimePeriod;

// ReSharper disable once CheckNamespace

namespace IXSALIA.TMWeb.TMWebModel.EvaluationParameter
{
    /// <summary>
    /// Provides <see cref="GlobalEvaluationParametersDto"/> associated with its first relevant day.
    /// </summary>
    public class GlobalEvaluationParametersWrapper
    {
        /// <summary>
        /// The dictionary is keyed by the first day each parameter set is valid.
        /// </summary>
        private readonly IDictionary<Date, GlobalEvaluationParametersDto> globalEvaluationParametersDictionary;

        /// <summary>
        /// The interval of WorkingDays, where the <see cref="GlobalEvaluationParametersDto"/> are associated with.
        /// </summary>
        public IDateFrame Interval { get; }

        /// <summary>
        /// Default Constructor which passes all needed properties
        /// </summary>
        /// <param name="workingDays">
        /// The interval of workingDays, where the GlobalEvaluationParameter are associated with.
        /// </param>
        /// <param name="globalEvaluationParametersSettings">
        /// The GlobalEvaluationParameters associated with their first relevant day.
        /// </param>
        public GlobalEvaluationParametersWrapper(IDateFrame workingDays, IEnumerable<GlobalEvaluationParametersSettingsDto> globalEvaluationParametersSettings)
        {
            Interval = workingDays;
            globalEvaluationParametersDictionary = ConvertToDictionary(globalEvaluationParametersSettings, workingDays.ToTimeFrame());
        }

        /// <summary>
        /// Gets an <see cref="GlobalEvaluationParametersDto"/> associated with a <see cref="Date"/>.
        /// </summary>
        /// <param name="date">
        /// The date in which the <code>GlobalEvaluationParametersDto</code> should be valid.
        /// </param>
        /// <returns>
        /// The <code>GlobalEvaluationParametersDto</code> which is valid in passed day. The <code>GlobalEvaluationParameters</code> can be null.
        /// </returns>
        public GlobalEvaluationParametersDto? GetGlobalEvaluationParameters(Date date)
        {
            // Dates outside the wrapped interval always return null, even if a setting would cover
            // them.
            if (!Interval.HasInside(date.DateTime))
            {
                return null;
            }

            // The entry with the latest key on or before the date wins. For keys of 1 Jan and 1
            // Jun, a date of 10 Mar resolves to the 1 Jan entry.
            var foundDayPeriods = globalEvaluationParametersDictionary.Where(setting => setting.Key <= date).OrderByDescending(setting => setting.Key);
            if (foundDayPeriods.Any())
            {
                return foundDayPeriods.First().Value;
            }

            return null;
        }

        /// <summary>
        /// Gets a  <see cref="List{GlobalEvaluationParameters}"/> of the associated <see cref="GlobalEvaluationParametersDto"/> from this <code>GlobalEvaluationParametersWrapperer</code> instance.
        /// </summary>
        /// <returns>
        /// From the dictionary the <code>GlobalEvaluationParameters</code> will be returned as a <code>List</code>.
        /// </returns>
        public IEnumerable<GlobalEvaluationParametersDto> GetGlobalEvaluationParameters()
        {
            return globalEvaluationParametersDictionary.Values.ToList();
        }

        /// <summary>
        /// Gets a copy of the associated <see cref="GlobalEvaluationParametersDto"/> from this <see cref="GlobalEvaluationParametersWrapper"/> instance.
        /// </summary>
        /// <returns>
        /// A new dictionary with the <see cref="GlobalEvaluationParametersDto"/> associated with their first relevant day.
        /// </returns>
        public IDictionary<Date, GlobalEvaluationParametersDto> GetGlobalEvaluationParametersAsDictionary()
        {
            return globalEvaluationParametersDictionary.ToDictionary(x => x.Key, x => x.Value);
        }

        /// <summary>
        /// This method keeps only the settings needed to cover the period, walking from the newest
        /// start day to the oldest.
        /// </summary>
        private static IDictionary<Date, GlobalEvaluationParametersDto> ConvertToDictionary(
            IEnumerable<GlobalEvaluationParametersSettingsDto> globalEvaluationParametersSettings, ITimePeriod timePeriod)
        {
            var resultList = new Dictionary<Date, GlobalEvaluationParametersDto>();

            // The input is copied before sorting, so the caller's sequence is left untouched.
            var evaluationSettingsClone = globalEvaluationParametersSettings.ToList();
            // The sort orders dated entries descending and places undated entries last. For
            // example, 2023, 2021, 2019, then the undated one.
            evaluationSettingsClone.Sort((a, b) =>
            {
                if (b.FirstDayOfValidityPeriod.HasValue)
                {
                    if (a.FirstDayOfValidityPeriod.HasValue)
                    {
                        var firstDay = b.FirstDayOfValidityPeriod.Value;
                        return firstDay.CompareTo(a.FirstDayOfValidityPeriod.Value);
                    }
                    return 1;
                }

                return -1;
            });

            foreach (var evaluationSetting in evaluationSettingsClone)
            {
                if (evaluationSetting.FirstDayOfValidityPeriod.HasValue)
                {
                    var firstDay = evaluationSetting.FirstDayOfValidityPeriod.Value;
                    var currentValidityRange = new TimeRange(firstDay.DateTime, DateTime.MaxValue, false);
                    if (timePeriod.IntersectsWith(currentValidityRange))
                    {
                        // On a duplicate start day, only the first entry in sort order is kept.
                        if (!resultList.ContainsKey(firstDay))
                        {
                            resultList.Add(firstDay, evaluationSetting.GlobalEvaluationParameters);
                        }

                        // Once a setting starts on or before the period start, older settings are
                        // shadowed and the walk stops.
                        if (currentValidityRange.HasInside(timePeriod))
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // An undated entry is reached only after all dated ones. It fills the gap from
                    // the period start. If a dated setting already starts exactly at the period
                    // start, the loop will have stopped before this point.
                    resultList.Add(new Date(timePeriod.Start), evaluationSetting.GlobalEvaluationParameters);
                    break;
                }
            }
            return resultList;
        }
    }
}
