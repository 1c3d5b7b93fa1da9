using System;
using System.Collections.Concurrent;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
	/// <summary>
	/// Class TxtFileBridgeFactory.
	/// Implements the <see cref="IResultBridgeFactory" />
	/// </summary>
	/// <seealso cref="IResultBridgeFactory" />
	public class TxtFileBridgeFactory : IResultBridgeFactory
	{
		/// <summary>
		/// The _checkers
		/// </summary>
		private static readonly ConcurrentDictionary<string, IResultBridgeFactoryTypeChecker> _checkers;
		/// <summary>
		/// Gets the checkers.
		/// </summary>
		/// <value>The checkers.</value>
		public static ConcurrentDictionary<string, IResultBridgeFactoryTypeChecker> Checkers => _checkers;

		/// <summary>
		/// Initializes static members of the <see cref="TxtFileBridgeFactory"/> class.
		/// </summary>
		static TxtFileBridgeFactory()
		{
			// Keys are compared case-insensitively, so registering a name that differs only in
			// case replaces the existing entry.
			_checkers = new ConcurrentDictionary<string, IResultBridgeFactoryTypeChecker>(StringComparer.OrdinalIgnoreCase);
			// Registered in the static constructor, so it is in place before any Create call.
			// Other code can add or replace checkers through Checkers.
			_checkers["swmm5IntFRR"] = new SWMM5IntFileBridgeFactory(true);
		}
		/// <summary>
		/// Creates a specified RES1D result bridge.
		/// </summary>
		/// <param name="resultData">The result data.</param>
		/// <returns>IResultBridge.</returns>
		/// <exception cref="Mike1DException"></exception>
		public IResultBridge Create(IResultData resultData)
		{
			// The first checker that reports support is used. The order of a
			// ConcurrentDictionary's Values is not defined, so checkers should not overlap.
			foreach (var checker in _checkers.Values)
			{
				if (checker.IsSupported(resultData.Connection))
					return checker.Create(resultData);
			}
			// Reached when no checker supports the connection, including when the dictionary is
			// empty.
			throw new Mike1DException(string.Format("Could not load file: {0} (file type could not be derived)", resultData.Connection.FilePath.Path));
		}
	}
}
