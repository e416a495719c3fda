/*
 * Rewrites text by replacing double-bracket markers through a chain of translators. TextProcessor
 * keeps them in an ordered list and feeds each one's output into the next. TermTranslator replaces
 * [[key]] with a looked-up term, GroupTermTranslator replaces [[Group:key]] using a per-group
 * lookup, and both keep any marker they cannot resolve. JosaTranslator picks one of two Korean
 * particles from the syllable before its marker, so term stages should run before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

public class TextProcessor : TextTranslator {
    readonly List<TextTranslator> _pipeline = new List<TextTranslator>();

    public TextProcessor(params TextTranslator[] translators) {
        _pipeline.AddRange( translators );
    }

    public TextProcessor Add( TextTranslator translator ) {
        _pipeline.Add(translator);
        return this;
    }

    public TextProcessor Add( params TextTranslator[] translators ) {
        _pipeline.AddRange( translators );
        return this;
    }

    public TextProcessor Remove( TextTranslator translator ) {
        _pipeline.Remove( translator );
        return this;
    }

    public string Translate( string src ) {
        // Each translator receives the previous one's output: with [A, B] the result is
        // B.Translate(A.Translate(src)), and an empty list returns src unchanged.
        return _pipeline.Aggregate( src, ( current, b ) => b.Translate( current ) );
    }
}

public class TermUtil {
    public static FnGetTerm ToFnGetTerm( Dictionary<string, string> terms ) {
        return key => _dic2GetTerm( terms, key );
    }

    private static string _dic2GetTerm( Dictionary<string, string> terms, string key ) {
        string value;
        // A missing key gives null, which the translators treat as leaving the marker as written.
        return terms.TryGetValue( key, out value ) ? value : null;
    }
}

public class TermTranslator : TextTranslator {
    /// <summary>
    /// No colon is allowed in the key, so [[Group:key]] markers are left for GroupTermTranslator.
    /// </summary>
    private static readonly Regex _Regex = new Regex( @"\[\[([a-zA-Z_0-9]*)\]\]" );

    private readonly FnGetTerm _fnGetTerm;

    public static TermTranslator Create( Dictionary<string, string> terms ) {
        return new TermTranslator( TermUtil.ToFnGetTerm(terms) );
    }

    public TermTranslator( FnGetTerm fnGetTerm ) {
        _fnGetTerm = fnGetTerm;
    }

    public string Translate( string src ) {
        var sb = new StringBuilder();
        int last = 0;

        // Copies the text between matches and appends each replacement; with {"hp":"HP"}, "Max
        // [[hp]] [[mp]]" becomes "Max HP [[mp]]".
        foreach( Match match in _Regex.Matches(src) ) {
            sb.Append( src.Substring(last, match.Index - last) );

            var tr = _fnGetTerm(match.Groups[1].Value) ?? match.Value;
            sb.Append( tr );

            last = match.Index + match.Length;
        }

        sb.Append( src.Substring( last ) );
        return sb.ToString();
    }
}

public class GroupTermTranslator : TextTranslator {
    /// <summary>
    /// The group name must start with an uppercase letter and the key cannot be empty;
    /// [[Item:sword]] looks up "sword" in group "Item".
    /// </summary>
    private static readonly Regex _Regex = new Regex( @"\[\[(([A-Z][a-zA-Z_0-9]*):([a-zA-Z_0-9]+))\]\]" );

    private readonly Dictionary<string, FnGetTerm> _groups = new Dictionary<string, FnGetTerm>();

    public static GroupTermTranslator Create( params KeyValuePair<string, FnGetTerm>[] groups ) {
        var translator = new GroupTermTranslator();

        foreach( var x in groups ) {
            translator.Add( x.Key, x.Value );
        }

        return translator;
    }

    public static KeyValuePair<string, FnGetTerm> Group( string group, FnGetTerm fnGetTerm ) {
        return new KeyValuePair<string, FnGetTerm>( group, fnGetTerm );
    }

    public static KeyValuePair<string, FnGetTerm> Group( string group, Dictionary<string, string> terms ) {
        return new KeyValuePair<string, FnGetTerm>( group, TermUtil.ToFnGetTerm(terms) );
    }

    public GroupTermTranslator Add( string group, FnGetTerm fnGetTerm ) {
        // Dictionary.Add throws on a group name that was already added, so Create also fails on
        // duplicate names.
        _groups.Add( group, fnGetTerm );
        return this;
    }

    public void Remove( string group ) {
        _groups.Remove( group );
    }

    public string Translate( string src ) {
        var sb = new StringBuilder();
        int last = 0;

        foreach( Match match in _Regex.Matches(src) ) {
            sb.Append( src.Substring(last, match.Index - last) );

            var tr = getTerm( match.Groups[2].Value, match.Groups[3].Value ) ?? match.Value;
            sb.Append( tr );

            last = match.Index + match.Length;
        }

        sb.Append( src.Substring( last ) );
        return sb.ToString();
    }

    private string getTerm( string group, string key ) {
        FnGetTerm fn;
        return _groups.TryGetValue( group, out fn ) ? fn( key ) : null;
    }
}

public class JosaTranslator : TextTranslator {
    private static readonly Regex _Regex = new Regex( @"\[\[([가-힣]{1,2}),([가-힣]{1,2})\]\]" );
    private static readonly char[] _Ignores = { ' ', '|', '-', '[', ']', '\'', '"' };

    #region Singleton
    private static JosaTranslator m_Instance;

    public static JosaTranslator Instance() {
        if( m_Instance == null ) {
            m_Instance = new JosaTranslator();
        }
        return m_Instance;
    }
    #endregion

    public static JosaTranslator Create() {
        return new JosaTranslator();
    }

    public string Translate( string src ) {
        if( SmartLocalization.LanguageManager.Instance.LoadedLanguage == Define.Define.LANG_EN ) {
            return src;
        }

        var sb = new StringBuilder();
        int last = 0;

        foreach( Match match in _Regex.Matches(src) ) {
            sb.Append( src.Substring(last, match.Index - last) );

            string josa;
            // Looks back from just before the marker, but never past the end of the previous
            // match.
            var c = lastChar( src, match.Index - 1, last );

            // This is the Unicode Hangul syllable block, the same range as 가-힣 in the pattern; any
            // other character, or '\0' at the start of the text, yields both forms, as in "(을,를)".
            if( c < 0xAC00 || c > 0xD7A3 ) {
                josa = string.Format( "({0},{1})", match.Groups[1].Value, match.Groups[2].Value );
            }
            else {
                // Each syllable has 28 final-consonant slots, and slot 0 means none: 과 is 0xACFC,
                // 252 % 28 = 0, so "사과[[을,를]]" becomes "사과를".
                josa = ( ( c - 0xAC00 ) % 28 == 0 ) ? match.Groups[2].Value : match.Groups[1].Value;
            }

            sb.Append( josa );
            last = match.Index + match.Length;
        }

        sb.Append( src.Substring( last ) );
        return sb.ToString();
    }

    private char lastChar( string src, int index, int to ) {
        var i = index;
        if( i < 0 ) {
            return '\0';
        }
        var c = src[i];

        // Skips quotes, spaces, brackets, bars and hyphens, so "'사과' [[을,를]]" still finds 과.
        while( i >= to ) {
            if( !_Ignores.Contains( c ) ) {
                return c;
            }
            if( --i < 0 ) {
                break;
            }
            c = src[i];
        }
        // If every character down to the previous match is ignorable, the one right before the
        // marker is returned; it lies outside the syllable range, so the fallback form is used.
        return src[index];
    }
}
