// Stand-in for the Facebook SDK (Facebook.Unity): the result types its calls answer with, and the
// HTTP method of a graph call. Plain data, no network.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public enum HttpMethod
	{
		GET,
		POST
	}

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		/// <summary>Null on success.</summary>
		string Error { get; }

		bool Cancelled { get; }

		/// <summary>The answer of a graph call; null when it failed or answers no data.</summary>
		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface IGraphResult : IResult
	{
		/// <summary>The picture of a picture request, else null.</summary>
		Texture2D Texture { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IShareResult : IResult
	{
	}

	internal class Result : IGraphResult, ILoginResult, IShareResult
	{
		public Result(string error, IDictionary<string, object> resultDictionary)
		{
			Error = error;
			ResultDictionary = resultDictionary;
		}

		public string Error { get; private set; }

		public bool Cancelled { get { return false; } }

		public IDictionary<string, object> ResultDictionary { get; private set; }

		public Texture2D Texture { get; set; }
	}
}
