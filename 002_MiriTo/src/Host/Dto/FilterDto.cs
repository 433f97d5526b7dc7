/*
 * Holds query criteria and has no serialization of its own; the constructor sets both type filters
 * to None and RawResults to false, and leaves both dates null.
 */
using MiriTo.Common.BusinessObjects;
using System;

namespace MiriTo.Host.Dto
{
	public class FilterDto
	{
		public EquipmentType    EquipmentType { get; set; }
		public MeasType MeasType      { get; set; }
		public bool     RawResults    { get; set; }
		public DateTime? StartDateTime { get; set; }
		public DateTime? EndDateTime   { get; set; }
		
		public FilterDto()
		{
			EquipmentType = EquipmentType.None;
			MeasType      = MeasType.None;
			RawResults    = false;
		}
	}
}
