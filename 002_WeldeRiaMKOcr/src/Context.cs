/*
 * Wraps an OCR result together with a working list of located items and searches the result's
 * pages for text positioned near those items. FindByLocationRectangles turns phrase qualifiers
 * into merged word rectangles, dropping exact duplicates and rectangles that lie inside another.
 * FindByLocation wraps each rectangle in its own sub-context and calls FindClosest, which matches
 * a regex against every word, and optionally every line, and keeps matches within a distance
 * threshold as Candidates. Distance works only when the items are OcrRectangle; any other item
 * type throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using WeldeRia.MK.Ocr.Model;

namespace WeldeRia.MK.Ocr {
	/// <summary>
	/// Items only need a Location; the OCR result is kept alongside them so that every search can
	/// scan all pages.
	/// </summary>
	public class Context<T>
		where T : IHasCoordinates {
		public OcrResult OcrResult { get; private set; }
		public IList<T> List { get; private set; }

		public Context( OcrResult ocrResult ) {
			this.OcrResult = ocrResult;
			this.List = new List<T>( );
		}

		public Context( OcrResult ocrResult, T @object ) {
			this.OcrResult = ocrResult;
			this.List = new List<T>( ) { @object };
		}

		/// <summary>
		/// Uses the first item as the anchor, or returns null when the list is empty.
		/// </summary>
		public OcrRectangle Location {
			get { return this.List.Count == 0 ? null : this.List.First( ).Location; }
		}

		/// <summary>
		/// Matches each qualifier phrase word by word against every run of consecutive words on
		/// each OCR line, and merges each run that matches into one rectangle whose Text joins the
		/// matched words with spaces.
		/// </summary>
		internal List<OcrRectangle> FindByLocationRectangles( IList<string> qualifiers ) {
			var outputList = new List<OcrRectangle>( );
			foreach ( var qualifier in qualifiers ) {
				if ( string.IsNullOrEmpty( qualifier ) ) {
					continue;
				}
				var words = qualifier.Split( ' ' );
				foreach ( var page in this.OcrResult.Pages ) {
					foreach ( var paragraph in page.Paragraphs ) {
						foreach ( var ocrLine in paragraph.Lines ) {
							var ocrWords = ocrLine.Words.ToArray( );
							// The window stops where the phrase would overrun the line; a 5-word
							// line and a 2-word phrase try start positions 0 through 3.
							for ( var i = 0; i <= ocrWords.Length - words.Length; i++ ) {
								var found = true;
								var list = new List<OcrWord>( );
								for ( var j = 0; j < words.Length; j++ ) {
									// Colons are removed from both sides and case is ignored; a
									// word also matches when it starts or ends with the qualifier
									// word, so "NO." matches "No:".
									if ( string.Compare( ocrWords[i + j].Text.Replace( ":", "" ), words[j].Replace( ":", "" ), StringComparison.InvariantCultureIgnoreCase ) != 0 ) {
										if ( !ocrWords[i + j].Text.Replace(":", "").StartsWith( words[j].Replace(":", ""), StringComparison.InvariantCultureIgnoreCase ) 
											&& !ocrWords[i + j].Text.Replace( ":", "" ).EndsWith( words[j].Replace( ":", "" ), StringComparison.InvariantCultureIgnoreCase ) ) {
											found = false;
											break;
										} else {
											list.Add(ocrWords[i + j]);
										}
										
									} else {
										list.Add( ocrWords[i + j] );
									}
								}
								if ( found ) {
									var rectangle = new OcrRectangle( list.Select( o => o.Location ) ) {
										Text = string.Join( " ", list.Select( o => o.Text ) )
									};
									outputList.Add( rectangle );
								}
							}
						}
					}
				}
			}
			// Keeps only the first rectangle for each exact X, Y, Width and Height, since several
			// qualifiers can match the same words.
			outputList = outputList.GroupBy( r => new {
				X = r.X,
				Y = r.Y,
				Width = r.Width,
				Height = r.Height
			} ).Select( g => g.First( ) ).ToList( );
			// Drops any rectangle that ContainsInside reports as lying within another one, so only
			// the outermost matches are kept.
			List<OcrRectangle> tmpList = new List<OcrRectangle>( outputList.Count );
			for ( int i = 0; i < outputList.Count; i++ ) {
				bool found = false;
				for ( int j = 0; j < outputList.Count; j++ ) {
					if ( i == j ) {
						continue;
					}
					if ( outputList[j].ContainsInside( outputList[i] ) ) {
						found = true;
						break;
					}
				}
				if ( !found )
					tmpList.Add( outputList[i] );
			}
			return tmpList;
		}

		public Context( OcrResult ocrResult, IEnumerable<T> list ) {
			this.OcrResult = ocrResult;
			this.List = new List<T>( list );
		}

		/// <summary>
		/// Anchors on every description match and searches near it for each value pattern; each
		/// candidate's ScoreModifier is replaced by its value qualifier's modifier.
		/// </summary>
		public IList<Candidate> FindByLocation( IList<Qualifier> descriptionQualifiers, //
			IList<Qualifier> valueQualifiers ) {
			List<Candidate> candidates = new List<Candidate>( );
			List<OcrRectangle> ocrRectangles = this.FindByLocationRectangles( descriptionQualifiers.Select( o => o.Word ).ToList( ) );
			ocrRectangles.ForEach( delegate ( OcrRectangle rectangle ) {
				Context<OcrRectangle> subContext = new Context<OcrRectangle>( this.OcrResult, rectangle );
				foreach ( var valueQualifier in valueQualifiers ) {
					// Uses a fixed 400 distance limit, searches in any direction and checks words
					// only, never whole lines.
					var result = subContext.FindClosest( valueQualifier.Word, 400.0, SearchDirection.Any, false, 150 );
					if ( result.List.Any( ) ) {
						foreach ( var candidate in result.List ) {
							candidate.ScoreModifier = valueQualifier.ScoreModifier;
							candidates.Add( candidate );
						}
					}
				}
			} );
			// The final order uses Distance alone and ignores ScoreModifier.
			return candidates.OrderBy( o => o.Distance ).ToList();
		}

		public Context<OcrRectangle> FindByLocation( IList<string> qualifiers ) {
			return new Context<OcrRectangle>( this.OcrResult, this.FindByLocationRectangles( qualifiers ) );
		}

		/// <summary>
		/// valueQualifier is a regular expression, matched case-insensitively against the text of
		/// each word, and of each line when includeLines is set, once for every anchor in the list.
		/// </summary>
		public Context<Candidate> FindClosest( string valueQualifier, double distanceThreshold, //
			SearchDirection searchDirection, bool includeLines, double horizontalThreshold = 150 ) {
			var candidates = new List<Candidate>( );
			foreach ( var anyObject in this.List ) {
				var regex = new Regex( valueQualifier, RegexOptions.IgnoreCase );
				foreach ( var page in this.OcrResult.Pages ) {
					foreach ( var paragraph in page.Paragraphs ) {
						foreach ( var ocrLine in paragraph.Lines ) {
							foreach ( var ocrWord in ocrLine.Words ) {
								this.FindClosest( candidates, anyObject, regex, ocrWord, distanceThreshold, searchDirection, horizontalThreshold );
							}
							if ( includeLines ) {
								this.FindClosest( candidates, anyObject, regex, ocrLine, distanceThreshold, searchDirection, horizontalThreshold );
							}
						}
					}
				}
			}
			Context<Candidate> context;
			// Below results keep the order in which they were found; all other directions are
			// sorted by Distance plus ScoreModifier.
			if ( searchDirection == SearchDirection.Below ) {
				context = new Context<Candidate>( this.OcrResult, candidates );
			} else {
				context = new Context<Candidate>( this.OcrResult, candidates.OrderBy( o => o.Distance + o.ScoreModifier ) );
			}
			return context;
		}

		private void FindClosest( List<Candidate> candidates, T anyObject, Regex regex, IHasText content, //
			double distanceThreshold, SearchDirection searchDirection, double horizontalThreshold ) {
			MatchCollection matches = regex.Matches( content.Text );
			foreach ( Match match in matches ) {
				// Copies the text onto the shared location object, which changes the OCR model
				// itself.
				if ( content.Location.Text != content.Text ) {
					content.Location.Text = content.Text;
				}

				// For Below, skips matches whose top is more than 5 above the anchor's top, and
				// matches lying entirely more than horizontalThreshold to the left of the anchor's
				// X.
				if ( searchDirection == SearchDirection.Below && content.Location.Y < anyObject.Location.Y - 5 ) {
					continue;
				}

				if ( searchDirection == SearchDirection.Below && content.Location.X + horizontalThreshold < anyObject.Location.X ) {
					continue;
				}

				double currentDistance = Distance( anyObject, content.Location );
				var is2D = false;
				// A match whose vertical span overlaps an earlier candidate's, and whose left edge
				// lies from that candidate's left edge up to 25 past its right edge, is accepted
				// even when it is beyond the threshold.
				foreach ( var c in candidates ) {
					if ( content.Location.Y + content.Location.Height > c.Location.Y && content.Location.Y < c.Location.Y + c.Location.Height ) {
						if ( content.Location.X >= c.Location.X && content.Location.X < c.Location.X + c.Location.Width + 25 ) {
							is2D = true;
						}
					}
				}
				// A distance of exactly zero is rejected unless the adjacency rule above applies.
				if ( ( currentDistance < distanceThreshold && currentDistance > 0 ) | is2D ) {
					if ( !candidates.Any( o => o.Distance == currentDistance //
							&& o.Word == match.Value && o.Location.Equals( content.Location ) ) ) {
						// Matches inside the anchor itself are skipped, so a label never picks up
						// its own words.
						if ( !anyObject.Location.ContainsInside( content.Location ) ) {
							// Line matches get -5, so in the sorted order a whole line ranks ahead
							// of a word at the same distance.
							candidates.Add( new Candidate( ) {
								Distance = currentDistance,
								Word = match.Value,
								Location = content.Location,
								ScoreModifier = content is OcrLine ? -5 : 0
							} );
						}
					}
				}
			}
		}

		/// <summary>
		/// Throws NotImplementedException whenever the anchor is not an OcrRectangle.
		/// </summary>
		private static double Distance( T anyObject, OcrRectangle rectangle ) {
			if ( anyObject is OcrRectangle ) {
				return DistanceBetweenRectangles( anyObject as OcrRectangle, rectangle );
			} else {
				throw new NotImplementedException( );
			}
		}

		/// <summary>
		/// Starts from the distance between centers, lowers it to the nearest corner-to-corner
		/// distance, and then to straight edge gaps where the rectangles overlap on one axis.
		/// </summary>
		private static double DistanceBetweenRectangles( OcrRectangle rectangle2, OcrRectangle rectangle ) {
			double distance = rectangle.Center.Distance( rectangle2.Center );
			foreach ( var c1 in rectangle.Corners ) {
				foreach ( var c2 in rectangle2.Corners ) {
					distance = Math.Min( c1.Distance( c2 ), distance );
				}
			}
			// Example: A at X=0, W=100, Y=0, H=20 and B at X=50, W=100, Y=40, H=20 overlap
			// horizontally; the edge gaps are 40, 20, 40 and 60, so distance becomes at most 20.
			if ( ( rectangle2.X < rectangle.X && rectangle.X < rectangle2.X + rectangle2.Width ) || //
				( rectangle.X < rectangle2.X && rectangle2.X < rectangle.X + rectangle.Width ) ) {
				distance = Math.Min( Math.Abs( rectangle.Y - rectangle2.Y ), distance );
				distance = Math.Min( Math.Abs( rectangle.Y - ( rectangle2.Y + rectangle2.Height ) ), distance );
				distance = Math.Min( Math.Abs( rectangle.Y + rectangle.Height - ( rectangle2.Y + rectangle2.Height ) ), distance );
				distance = Math.Min( Math.Abs( rectangle.Y + rectangle.Height - rectangle2.Y ), distance );
			}
			if ( ( rectangle2.Y < rectangle.Y && rectangle.Y < rectangle2.Y + rectangle2.Height ) || //
				( rectangle.Y < rectangle2.Y && rectangle2.Y < rectangle.Y + rectangle.Height ) ) {
				distance = Math.Min( Math.Abs( rectangle.X - rectangle2.X ), distance );
				distance = Math.Min( Math.Abs( rectangle.X - ( rectangle2.X + rectangle2.Width ) ), distance );
				distance = Math.Min( Math.Abs( rectangle.X + rectangle.Width - ( rectangle2.X + rectangle2.Width ) ), distance );
				distance = Math.Min( Math.Abs( rectangle.X + rectangle.Width - rectangle2.X ), distance );
			}
			return distance;
		}

		/// <summary>
		/// Returns the first item's Word only when that item is a Candidate; an empty list or any
		/// other item type gives null.
		/// </summary>
		public string Text {
			get {
				var anyObject = this.List.FirstOrDefault( );
				if ( anyObject is Candidate ) {
					return ( anyObject as Candidate ).Word;
				} else {
					return null;
				}
			}
		}

		/// <summary>
		/// Replaces the list in place; items without a location are dropped, and so is any item
		/// whose location lies inside another item's location.
		/// </summary>
		internal void TakeOnlyDistinctNotContaining() {
			if (this.List == null || this.List.Count == 0) return;

			var source = this.List;

			var indexed = Enumerable
				.Range(0, source.Count)
				.Where(i =>
				{
					var candidate = source[i];
					if (candidate == null || candidate.Location == null) return false;

					for (int j = 0; j < source.Count; j++)
					{
						if (i == j) continue;

						var other = source[j];
						if (other == null || other.Location == null) continue;

						// jeżeli duplikat, zostawiamy tylko pierwszy raz
						if (other.Location.Equals(candidate.Location))
						{
							// Of several items with equal locations, only the earliest is kept,
							// and an equal location never counts as containing the item.
							if (j < i)
								return false;
							continue;
						}

						// jeżeli bieżący nie dodaje nic — czyli jest zawarty w którymkolwiek — odrzucamy go
						if (other.Location.ContainsInside(candidate.Location))
							return false;
					}

					return true;
				});

			this.List = indexed.Select(i => source[i]).ToList();
		}
	}
}
