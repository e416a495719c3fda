/// <summary>
/// One step of text processing: takes a text and gives it back changed (terms filled in, particles
/// chosen, ...). TextProcessor chains them.
/// </summary>
public interface TextTranslator
{
	string Translate(string src);
}
