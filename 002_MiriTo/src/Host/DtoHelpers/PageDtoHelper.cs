/*
 * Produces page DTOs from the shared ProbePages instance. Each public call first moves that shared
 * paging state and then snapshots the current page, converting each probe row into a DetailDto.
 */
using MiriTo.Shell.BusinessObjects;
using MiriTo.Host.Dto;
using System;

namespace MiriTo.Host.DtoHelpers
{
	public static class PageDtoHelper
	{
		private static readonly ProbePages pages = ProbePages.Instance;
		
		private static PageDto CreateDto()
		{
			var dto = new PageDto
			{
				CurrentPage = pages.CurrentPage,
				TotalPages  = pages.TotalPages,
				Items       = new DetailDto[pages.Count]
			};
			
			for (var i = 0; i < pages.Count; i++)
			{
				var probe = pages.GetItemAt(i);
				dto.Items[i] = DetailDtoHelper.Create(probe);
			}
			
			return dto;
		}

		public static PageDto CreatePageDown(DateTime timestamp)
		{
			// DateTime.MaxValue signals that the filter should be reapplied instead of advancing;
			// any other timestamp just moves to the next page, and its value is not otherwise
			// used.
			if (timestamp.Equals(DateTime.MaxValue))
			{
				pages.UpdateFilter();
			}
			else
			{
				pages.Next();
			}

			return CreateDto();
		}
		
		public static PageDto CreatePageUp(DateTime timestamp)
		{
			// The timestamp argument is not read; the page always steps back from the shared
			// current position.
			pages.Back();

			return CreateDto();
		}
	}
}
