/*
 * Represents one time booking of a staff member, mapped with a virtual Staff navigation and a list
 * of delete workflows, and converts it to a TimeBookingDto. Two import methods fill it from create
 * and edit DTOs. The create path sets both timestamps and the creator flag, while the edit path
 * leaves them untouched, so an edited booking keeps its recorded client and server timestamps.
 * Neither import touches Id or the IsSupplemented, IsEdited and IsDeleted flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.TimeBooking;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;

namespace IXSALIA.TMWeb.TMWebEntityModel
{
  public class TimeBooking
  {
    public TimeBooking() { }

    public TimeBooking(EditTimeBookingDto editTimeBookingDto)
    {
      ImportEditTimeBookingDto(editTimeBookingDto);
    }

    public TimeBooking(CreateTimeBookingDto createTimeBookingDto)
    {
      ImportCreateTimeBookingDto(createTimeBookingDto);
    }

    [Key]
    public long Id { get; set; }
        
    public BookingOriginType Origin { get; set; }

    public long StaffId { get; set; }

    public virtual Staff Staff { get; set; }

    public BookingType BookingType { get; set; }

    public long TerminalId { get; set; }

    public bool IsSupplemented { get; set; }

    public bool IsEdited { get; set; }

    public bool IsDeleted { get; set; }

    public bool IsStaffCreatorOfBooking { get; set; }

    public DateTimeOffset ClientTimestamp { get; set; }

    public DateTimeOffset ServerTimestamp { get; set; }

    /// <summary>
    /// Indexed, and filled by both imports from the DTO's CalculationTimestamp rather than from the
    /// client or server timestamp.
    /// </summary>
    [Index]
    public DateTimeOffset RelevantTimestamp { get; set; }
    #region Navigation properties

    public virtual IList<DeleteTimeBookingsWorkflowEntity> DeleteTimeBookingsWorkflows { get; set; }

    /// <summary>
    /// A passed staffDto takes precedence over Staff; with neither, the DTO's Staff is null because
    /// Staff?.ToDto() yields null when Staff is null.
    /// </summary>
    public TimeBookingDto ToTimeBookingDto(StaffDto staffDto = null)
    {
      TimeBookingDto timeBookingDto = new TimeBookingDto
      {
        Id = Id,
        Origin = Origin,
        TerminalId = TerminalId,
        Staff = staffDto ?? Staff?.ToDto(),
        StaffId = StaffId,
        ClientTimestamp = ClientTimestamp,
        ServerTimestamp = ServerTimestamp,
        RelevantTimestamp = RelevantTimestamp,
        BookingType = BookingType,
        IsSupplemented = IsSupplemented,
        IsEdited = IsEdited,
        IsDeleted = IsDeleted,
        IsStaffCreatorOfBooking = IsStaffCreatorOfBooking
      };
      return timeBookingDto;
    }
    #endregion

    #region Import from Dtos

    /// <summary>
    /// Overwrites only origin, staff, booking type, terminal and RelevantTimestamp, so applying it
    /// to an existing entity keeps that entity's timestamps and creator flag.
    /// </summary>
    public void ImportEditTimeBookingDto(EditTimeBookingDto dto)
    {
      CheckUtils.EnsureNotNull(dto);

      this.Origin = dto.Origin;
      this.StaffId = dto.StaffId;
      this.RelevantTimestamp = dto.CalculationTimestamp;
      this.BookingType = dto.BookingType;
      this.TerminalId = dto.TerminalId;
    }

    public void ImportCreateTimeBookingDto(CreateTimeBookingDto dto)
    {
      CheckUtils.EnsureNotNull(dto);

      this.Origin = dto.Origin;
      this.StaffId = dto.StaffId;
      this.ClientTimestamp = dto.ClientTimestamp;
      this.ServerTimestamp = dto.ServerTimestamp;
      this.RelevantTimestamp = dto.CalculationTimestamp;
      this.BookingType = dto.BookingType;
      this.TerminalId = dto.TerminalId;
      this.IsStaffCreatorOfBooking = dto.IsStaffCreatorOfBooking;
    }

    #endregion
  }
}
