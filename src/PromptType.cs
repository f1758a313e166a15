/// <summary>
/// The prompt kinds, numbered 0, 1 and 2 in this order.
/// </summary>
public enum PromptType
{
    INFO,
    COMFIRMATION,
    PROMPT,
}
