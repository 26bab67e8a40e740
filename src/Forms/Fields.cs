/*
 * Field definitions for form questions. Each field has an id that answer rows and rules use to
 * address its value, plus a label and a placeholder. Subclasses add default values, limits and
 * options for text, numbers, dates, times, choices, toggles, checkboxes and files.
 */
namespace Welvevex.Matchreporting.Forms.Fields;

public abstract class Field
{
    /// <summary>
    /// Predicates, validation rules, invisibility rules and table unique columns all point to a
    /// field by this id.
    /// </summary>
    public Guid FieldId { get; set; }
    public string Label { get; set; }
    public string Placeholder { get; set; }
}

/// <summary>
/// An option used by select, radio and toggle fields.
/// </summary>
public class FieldOption
{
    public string Value { get; set; }
    public string Text { get; set; }
    public string Color { get; set; }
}

public class TextField : Field
{
    public string DefaultValue { get; set; }
    public string Mask { get; set; }
    public int Rows { get; set; }
}

public class IntField : Field
{
    public int? MinValue { get; set; }
    public int? MaxValue { get; set; }
    public int Step { get; set; }
    public int? DefaultValue { get; set; }
}

public class DecimalField : Field
{
    public decimal? MinValue { get; set; }
    public decimal? MaxValue { get; set; }
    public decimal Step { get; set; }
    public decimal? DefaultValue { get; set; }
}

public class DateField : Field
{
    public DateTime? DefaultValue { get; set; }
}

public class TimeField : Field
{
    public TimeSpan? DefaultValue { get; set; }
}

public class SelectField : Field
{
    public IEnumerable<FieldOption> Options { get; set; } = new List<FieldOption>();
    public IEnumerable<string> DefaultValues { get; set; } = new List<string>();
    public bool SelectMultiple { get; set; }
}

public class RadioField : Field
{
    public IEnumerable<FieldOption> Options { get; set; } = new List<FieldOption>();
    public string DefaultValue { get; set; }
}

public class ToggleField : Field
{
    public FieldOption ToggleOn { get; set; }
    public FieldOption ToggleOff { get; set; }
    public string DefaultValue { get; set; }
}

public class CheckboxField : Field
{
    public bool? DefaultValue { get; set; }
    public bool EnableUnidentifiedState { get; set; }
}

public class FileField : Field
{
    public int? MaxAllowedFiles { get; set; }
    public long MaxAllowedFileSize { get; set; }
    public long MaxAllowedFileSizeVideos { get; set; }
    public IEnumerable<string> AllowedMimeTypes { get; set; } = new List<string>();
}
