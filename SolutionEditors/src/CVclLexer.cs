using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ScintillaNET;

// The CVclLexer class provides the common syntax highlighting for the VCL editor
public class CVclLexer {
  public bool DisableExclamationComments { get; set; }

  // This is an example of a type of lexer implementation - this manual approach gives great
  // flexibility at the expense of performance on larger documents.  Lexers would typically make
  // use of a parser generator for effeciently matching text, and rather than evaluating one
  // character at a time.

  #region Classification

  private bool IsStartIdentifierChar(char c) {
    // '.', '#', '@' and '$' may start an identifier, so "#if" and dotted names are read as one
    // token.
    return (Char.IsLetter(c) || c == '@' || c == '_' || c == '.' || c == '#' || c == '$');
  }

  private bool IsFollowingIdentifierChar(char c) {
    return (Char.IsLetterOrDigit(c) || c == '_' || c == '&' || c == '%' || c == '@' || c == '.' || c == '#' || c == '$');
  }

  private bool IsStartNumber(char c) {
    // A leading '+' starts a number, while '-' does not.
    return (Char.IsDigit(c) || c == '+');
  }

  private bool IsFollowingNumber(char c) {
    return (Char.IsDigit(c) || c == 'e' || c == 'E' || c == '+' || c == '-' || c == '.');
  }

  /// <summary>
  /// Determine if a keyword creates a block
  /// </summary>
  /// <returns>True if a block is created, otherwise false</returns>
  private bool IsBeginBlock(string identifier) {
    return (identifier == "#if" || identifier == "#while" || identifier == "#else" || identifier == "#elseif");
  }

  /// <summary>
  /// Determine if a keyword closes a block
  /// </summary>
  /// <returns>True if a block is closed, otherwise false</returns>
  private bool IsEndBlock(string identifier) {
    return (identifier == "#endif" || identifier == "#endwhile" || identifier == "#else" || identifier == "#elseif");
  }

  private bool IsLineComment(string line) {
    Regex reg = new Regex(@"^\s*\*.*", RegexOptions.IgnoreCase);

    Match m = reg.Match(line);

    return ((m != null) && m.Success);
  }
  #endregion


  #region Methods


  /// <summary>
  /// Initializes a new instance of the CVclLexer class.
  /// </summary>
  public CVclLexer(string keywords) {
    // Split keyword string into a hashtable for quick lookup
    IEnumerable<string> words = Regex.Split(keywords ?? string.Empty, @"\s+").Where(l => !string.IsNullOrEmpty(l));
    this.keywords = new HashSet<string>(words);
  }

  /// <summary>
  /// Performs custom syntax highlighting from the current position through the end position.
  /// </summary>
  /// <param name="scintilla">The Scintilla object to style.</param>
  /// <param name="startPos">The zero-based character position in the document to start styling.</param>
  /// <param name="endPos">The zero-based character position in the document to stop styling.</param>
  public void Style ( Scintilla scintilla, int startPos, int endPos) {
    lock ( thisLock ) {
      // Setting styles can raise further style requests; the flag turns those re-entrant calls
      // into no-ops instead of recursing.
      if ( styling ) return;
      int foldLevelOffset = 0;
      styling = true;
      try {
        // Performance tip - always style text a whole line at a time rather than directly from startPos to endPos
        int startLine = scintilla.LineFromPosition ( startPos );
        HashSet<string> oids = new HashSet<string> ();
        // A full pass over every line gathers the names declared after VCLNUM or VCLSTR, so a
        // channel declared below the edited region still styles as a channel. The cost grows with
        // document size on every call.
        for ( int lineNum = 0; lineNum < scintilla.Lines.Count; ++lineNum ) {
          Line line = scintilla.Lines [ lineNum ];
          if ( !IsLineComment ( line.Text ) ) {
            int vclnumlen = line.Text.IndexOf ( "VCLNUM " );
            if ( -1 == vclnumlen ) {
              vclnumlen = line.Text.IndexOf ( "VCLSTR " );
            }
            if ( -1 != vclnumlen ) {
              // The offset 7 is the length of "VCLNUM " and "VCLSTR "; for "x VCLNUM speed 3" the
              // name taken is "speed".
              string substr = line.Text.Substring ( vclnumlen + 7 );
              int endidx = substr.IndexOf ( ' ' );
              if ( endidx != -1 ) {
                substr = substr.Substring ( 0, endidx );
              }
              oids.Add ( substr.Trim () );
            }
          }
        }

        Line line2 = scintilla.Lines [ startLine ];
        startPos = line2.Position;

        // These are used by our lexer and are inconsequential to Scintilla
        int length = 0;
        int state = 0;
        int foldLevel = line2.FoldLevel;
        scintilla.StartStyling ( startPos );

        // Loop through characters, styling as we go
        while ( startPos < endPos ) {
          char c = ( char ) scintilla.GetCharAt ( startPos );
          int currentLine = scintilla.LineFromPosition ( startPos );
          Line lineObj = scintilla.Lines [ currentLine ];

          // Is this a new line?
          if ( startLine != currentLine ) {
            // Fold levels are written one line late: the level built while scanning a line is
            // stored when the next line begins, and the last line is written after the loop.
            if ( foldLevel != line2.FoldLevel ) {
              line2.FoldLevel = foldLevel;
            }
            // A block opened on a line only raises the level from the next line, so a header line
            // stays at its outer level.
            foldLevel += foldLevelOffset;
            foldLevelOffset = 0;
            startLine = currentLine;
            line2 = lineObj;
          }

          // Lines starting with optional blank space then '*' are styled whole as comments.
          // startPos jumps by the line text length, which in ScintillaNET includes the line
          // ending, so the next pass lands on the following line.
          if ( IsLineComment ( line2.Text ) ) {
            scintilla.StartStyling ( startPos );
            int numchars = line2.Text.Length;
            scintilla.SetStyling ( numchars, StyleComment );
            startPos += numchars;
            continue;
          }

          // The current character is examined again whenever the state changes without consuming it
          bool handled = false;
          while ( !handled ) {
            switch ( state ) {
              case STATE_UNKNOWN:
                scintilla.StartStyling ( startPos );
                if ( c == '\"' ) {
                  scintilla.SetStyling ( 1, StyleString );
                  state = STATE_STRING;
                  handled = true;
                } else if ( IsStartNumber ( c ) ) {
                  state = STATE_NUMBER;
                } else if ( IsStartIdentifierChar ( c ) ) {
                  state = STATE_IDENTIFIER;
                } else if ( !DisableExclamationComments && c == '!' ) {
                  state = STATE_COMMENT;
                } else {
                  scintilla.SetStyling ( 1, StyleDefault );
                  handled = true;
                }
                break;

              case STATE_STRING:
                if ( c == '\"' ) {
                  length++;
                  scintilla.SetStyling ( length, StyleString );
                  length = 0;
                  state = STATE_UNKNOWN;
                } else {
                  length++;
                }
                handled = true;
                break;

              case STATE_NUMBER:
                if ( IsFollowingNumber ( c ) ) {
                  length++;
                  handled = true;
                  break;
                }
                scintilla.SetStyling ( length, StyleNumber );
                length = 0;
                state = STATE_UNKNOWN;
                break;

              case STATE_IDENTIFIER:
                if ( IsFollowingIdentifierChar ( c ) ) {
                  length++;
                  handled = true;
                  break;
                }

                int style = StyleDefault;
                // The identifier ends just before startPos, so its text begins length characters
                // back.
                string identifier = scintilla.GetTextRange ( startPos - length, length );
                if ( keywords.Contains ( identifier ) ) {
                  style = StyleKeyword;
                  bool isEndBlock = IsEndBlock ( identifier );
                  bool isBeginBlock = IsBeginBlock ( identifier );
                  // "#else" and "#elseif" both close and open a block. The level drops on this
                  // line first, so the keyword sits at the outer level, and the +1 below indents
                  // the lines after it. For example, at level 1025 "#else" is folded at 1024 and
                  // its body at 1025.
                  if ( isBeginBlock && isEndBlock ) {
                    --foldLevelOffset;
                    foldLevel += foldLevelOffset;
                    foldLevelOffset = 0;
                  } else if ( isEndBlock ) {
                    --foldLevelOffset;
                  }
                  if ( isBeginBlock ) {
                    ++foldLevelOffset;
                    line2.FoldLevelFlags = FoldLevelFlags.Header;
                  }
                } else if ( oids.Contains ( identifier ) ) {
                  style = StyleChannel;
                } else if ( Console.Shared.PropertyManager.ChannelExists (identifier) ) {
                  style = StyleChannel;
                } else if ( !string.IsNullOrEmpty ( SolutionData.Solution.VCLScripts.GetProcedurePathName ( identifier ) ) ) {
                  style = StyleIdentifier;
                }

                scintilla.SetStyling ( length, style );
                length = 0;
                state = STATE_UNKNOWN;
                break;

              case STATE_COMMENT:
                if ( c == '\r' || c == '\n' ) {
                  scintilla.SetStyling ( length, StyleComment );
                  length = 0;
                  state = STATE_UNKNOWN;
                  break;
                }
                length++;
                handled = true;
                break;

              default:
                handled = true;
                break;
            }
          }

          startPos++;
        }

        if ( foldLevel != line2.FoldLevel ) {
          line2.FoldLevel = foldLevel;
        }
      } catch ( Exception ) {
      }
      // Cleared outside the try so later calls are not blocked after a failure.
      styling = false;
    }
  }

  #endregion

  #region Fields

  public const int StyleDefault = 0;
  public const int StyleKeyword = 1;
  public const int StyleIdentifier = 2;
  public const int StyleNumber = 3;
  public const int StyleString = 4;
  public const int StyleComment = 5;
  public const int StyleChannel = 6;

  private const int STATE_UNKNOWN = 0;
  private const int STATE_IDENTIFIER = 1;
  private const int STATE_NUMBER = 2;
  private const int STATE_STRING = 3;
  private const int STATE_COMMENT = 4;

  private HashSet<string> keywords;
  private bool styling;
  private object thisLock = new object ();
  #endregion
}
