/// <summary>
/// A table row that carries a message text, read through getText.
/// </summary>
public interface TextInterface
{
	string getText();
}
