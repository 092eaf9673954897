/*
 * Enumerable collection of values indexed by time: it reports a count and optional earliest and
 * latest times, and returns the values at, after or before a given time.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace FendaVia.Renrivan.Collections
{
	public interface ITimeValuesCollection<TValue> : IEnumerable<TValue>
	{
		DateTime? FirstTime { get; }
		DateTime? LastTime { get; }
		int Count { get; }

		IEnumerable<TValue> GetValues(DateTime time);
		IEnumerable<TValue> GetValuesAfter(DateTime time);
		IEnumerable<TValue> GetValuesBefore(DateTime time);
	}
}
