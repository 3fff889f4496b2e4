/*
 * Stores one staff member's time balance for one working day in the TimeBalance table and converts
 * it to and from TimeBalanceEntryDto. Durations are kept as long tick counts in the mapped
 * columns, while the DTO side works with TimeSpan values; the NotMapped correction properties wrap
 * their tick columns for that conversion. ImportDto copies a DTO into the entity and reports a
 * change by comparing GetHashCode before and after the copy, so the hash has to cover every field
 * the import writes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;

using Itenso.TimePeriod;

using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebEntityModel
{
  [Table("TimeBalance")]
  public class TimeBalanceEntry
  {
    public TimeBalanceEntry() { }
    /// <summary>
    /// Only the date part of workingDay is kept, so an entry is tied to a calendar day; a value at
    /// 14:30 on some day is stored as midnight of that day.
    /// </summary>
    public TimeBalanceEntry(long staffId, Date workingDay)
    {
      StaffId = staffId;
      WorkingDay = workingDay.DateTime.Date;
    }
    /// <summary>
    /// The change flag returned by ImportDto is discarded here, and Id keeps its default of 0
    /// because ImportDto never writes it.
    /// </summary>
    public TimeBalanceEntry(TimeBalanceEntryDto dto)
    {
      ImportDto(dto);
    }

    [Key]
    public long Id { get; set; }

    public virtual Staff Staff { get; set; }

    public long StaffId { get; set; }

    public DateTime WorkingDay { get; set; }

    /// <summary>
    /// Balance and the next four values hold tick counts rather than TimeSpans; ToDto converts them
    /// with TimeSpan.FromTicks and ImportDto with .Ticks.
    /// </summary>
    public long Balance { get; set; }

    /// <summary>
    /// Mapped to the CreditedWorkedHours column, although the value is a tick count.
    /// </summary>
    [Column("CreditedWorkedHours")]
    public long TotalTime { get; set; }

    [Column("AllocatedHours")]
    public long AllocatedTime { get; set; }

    [Column("EvaluatedAbsenceHours")]
    public long AbsenceTime { get; set; }

    public long Premium { get; set; }

    /// <summary>
    /// Each correction is stored as a tick column behind a NotMapped TimeSpan wrapper: writing the
    /// wrapper stores value.Ticks, and reading it passes the stored ticks through ToTimeSpan.
    /// </summary>
    [Column("VariableTimeAccountCorrection")]
    public long VariableTimeAccountCorrectionAsTicks { get; set; }

    [NotMapped]
    public TimeSpan VariableTimeAccountCorrection
    {
      get => VariableTimeAccountCorrectionAsTicks.ToTimeSpan();
      set => VariableTimeAccountCorrectionAsTicks = value.Ticks;
    }

    [Column("FixedTimeAccountCorrection")]
    public long FixedTimeAccountCorrectionAsTicks { get; set; }

    [NotMapped]
    public TimeSpan FixedTimeAccountCorrection
    {
      get => FixedTimeAccountCorrectionAsTicks.ToTimeSpan();
      set => FixedTimeAccountCorrectionAsTicks = value.Ticks;
    }

    [Column("HolidayTimeAccountCorrection")]
    public long HolidayTimeAccountCorrectionAsTicks { get; set; }

    [NotMapped]
    public TimeSpan HolidayTimeAccountCorrection
    {
      get => HolidayTimeAccountCorrectionAsTicks.ToTimeSpan();
      set => HolidayTimeAccountCorrectionAsTicks = value.Ticks;
    }

    [Column("PremiumTimeAccountCorrection")]
    public long PremiumTimeAccountCorrectionAsTicks { get; set; }

    [NotMapped]
    public TimeSpan PremiumTimeAccountCorrection
    {
      get => PremiumTimeAccountCorrectionAsTicks.ToTimeSpan();
      set => PremiumTimeAccountCorrectionAsTicks = value.Ticks;
    }

    [Column("AutoVariableTimeAccountCorrection")]
    public long AutoVariableTimeAccountCorrectionAsTicks { get; set; }

    [NotMapped]
    public TimeSpan AutoVariableTimeAccountCorrection
    {
      get => AutoVariableTimeAccountCorrectionAsTicks.ToTimeSpan();
      set => AutoVariableTimeAccountCorrectionAsTicks = value.Ticks;
    }

    [Column("AutoFixedTimeAccountCorrection")]
    public long AutoFixedTimeAccountCorrectionAsTicks { get; set; }

    [NotMapped]
    public TimeSpan AutoFixedTimeAccountCorrection
    {
      get => AutoFixedTimeAccountCorrectionAsTicks.ToTimeSpan();
      set => AutoFixedTimeAccountCorrectionAsTicks = value.Ticks;
    }

    [Column("AutoIncludedOvertimeTimeAccountCorrection")]
    public long AutoIncludedOvertimeTimeAccountCorrectionAsTicks { get; set; }

    [NotMapped]
    public TimeSpan AutoIncludedOvertimeTimeAccountCorrection
    {
      get => AutoIncludedOvertimeTimeAccountCorrectionAsTicks.ToTimeSpan();
      set => AutoIncludedOvertimeTimeAccountCorrectionAsTicks = value.Ticks;
    }

    /// <summary>
    /// Carries Id and every stored value, turning tick counts back into TimeSpans and wrapping
    /// WorkingDay in a Date.
    /// </summary>
    public TimeBalanceEntryDto ToDto()
    {
      return new TimeBalanceEntryDto
      {
        Id = this.Id,
        StaffId = this.StaffId,
        WorkingDay = new Date(WorkingDay),
        Balance = TimeSpan.FromTicks(this.Balance),
        TotalTime = TimeSpan.FromTicks(this.TotalTime),
        AllocatedTime = TimeSpan.FromTicks(this.AllocatedTime),
        AbsenceTime = TimeSpan.FromTicks(this.AbsenceTime),
        Premium = TimeSpan.FromTicks(this.Premium),
        VariableTimeAccountCorrection = VariableTimeAccountCorrection,
        FixedTimeAccountCorrection = this.FixedTimeAccountCorrection,
        HolidayTimeAccountCorrection = HolidayTimeAccountCorrection,
        PremiumTimeAccountCorrection = PremiumTimeAccountCorrection,
        AutoVariableTimeAccountCorrection = AutoVariableTimeAccountCorrection,
        AutoFixedTimeAccountCorrection = AutoFixedTimeAccountCorrection,
        AutoIncludedOvertimeTimeAccountCorrection = AutoIncludedOvertimeTimeAccountCorrection
      };
    }

    /// <summary>
    /// Returns true when the copied values change the hash, which tells the caller whether the
    /// entry now differs from its earlier state; Id is neither copied nor hashed, so the DTO's Id
    /// has no effect on the result.
    /// </summary>
    public bool ImportDto(TimeBalanceEntryDto entry)
    {
      CheckUtils.EnsureNotNull(entry);

      // Taken before any assignment so that it reflects the old state.
      int currentHashCode = GetHashCode();

      this.StaffId = entry.StaffId;
      // The time of day is dropped, as in the constructor, so a DTO that differs only in time of
      // day leaves WorkingDay unchanged.
      this.WorkingDay = entry.WorkingDay.DateTime.Date;
      this.Balance = entry.Balance.Ticks;
      this.TotalTime = entry.TotalTime.Ticks;
      this.AllocatedTime = entry.AllocatedTime.Ticks;
      this.AbsenceTime = entry.AbsenceTime.Ticks;
      this.Premium = entry.Premium.Ticks;
      this.VariableTimeAccountCorrection = entry.VariableTimeAccountCorrection;
      this.FixedTimeAccountCorrection = entry.FixedTimeAccountCorrection;
      this.HolidayTimeAccountCorrection = entry.HolidayTimeAccountCorrection;
      this.PremiumTimeAccountCorrection = entry.PremiumTimeAccountCorrection;
      this.AutoVariableTimeAccountCorrection = entry.AutoVariableTimeAccountCorrection;
      this.AutoFixedTimeAccountCorrection = entry.AutoFixedTimeAccountCorrection;
      this.AutoIncludedOvertimeTimeAccountCorrection = entry.AutoIncludedOvertimeTimeAccountCorrection;

      int newHashCode = GetHashCode();

      return currentHashCode != newHashCode;
    }

    /// <summary>
    /// Adds each field's hash times 11 to 13, leaving Id out so that ImportDto's before-and-after
    /// comparison sees only imported values. With all fields zero and WorkingDay at its default the
    /// result is 13, and raising Balance by one tick adds 11, giving 24.
    /// </summary>
    public override int GetHashCode()
    {
      // Note: ID is not taken into account!
      return 13 +
             StaffId.GetHashCode() * 11 +
             WorkingDay.GetHashCode() * 11 +
             Balance.GetHashCode() * 11 +
             TotalTime.GetHashCode() * 11 +
             AllocatedTime.GetHashCode() * 11 +
             AbsenceTime.GetHashCode() * 11 +
             Premium.GetHashCode() * 11 +
             VariableTimeAccountCorrectionAsTicks.GetHashCode() * 11 +
             FixedTimeAccountCorrectionAsTicks.GetHashCode() * 11 +
             HolidayTimeAccountCorrectionAsTicks.GetHashCode() * 11 +
             PremiumTimeAccountCorrectionAsTicks.GetHashCode() * 11 +
             AutoVariableTimeAccountCorrectionAsTicks.GetHashCode() * 11 +
             AutoFixedTimeAccountCorrectionAsTicks.GetHashCode() * 11 +
             AutoIncludedOvertimeTimeAccountCorrectionAsTicks.GetHashCode() * 11;
    }
  }
}
