/// <summary>
/// Looks a term up by key; null when there is none, so the translator keeps the text as written.
/// </summary>
public delegate string FnGetTerm(string key);
