/*
 * Registers AutoMapper maps in both directions between the form template domain types (form,
 * section, question, field sets, fields, rules, predicates and field options) and their model
 * types. Domain-to-model maps turn collections into lists, or a hash set for select defaults.
 * Model-to-domain maps turn them back into arrays. Base maps for field sets, fields and predicates
 * use IncludeAllDerived, so a member typed as the base is mapped with the pair that matches the
 * object's runtime type. The profile keeps no state beyond the maps it registers.
 */
using AutoMapper;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.FieldSets;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Fields;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Predicates;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Rules;
using Welvevex.Matchreporting.Forms;
using Welvevex.Matchreporting.Forms.FieldSets;
using Welvevex.Matchreporting.Forms.Fields;
using Welvevex.Matchreporting.Forms.Predicates;
using Welvevex.Matchreporting.Forms.Rules;
using System.Linq;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Mappings {
    public class FormProfile : Profile {
        /// <summary>
        /// Every map is declared here, in two mirrored blocks: domain to model first, then model to
        /// domain.
        /// </summary>
        public FormProfile() {
            // ToList gives the model a new list of sections, and each element is then mapped
            // through the Section to SectionModel map below.
            CreateMap<Form, FormModel>()
                .ForMember(dest => dest.Sections, opt => opt.MapFrom(src => src.Sections.ToList()));
            CreateMap<Section, SectionModel>()
                .ForMember(dest => dest.Questions, opt => opt.MapFrom(src => src.Questions.ToList()));
            // Fields, rules and the field set are each mapped element by element through their own
            // maps, so a question's whole subtree is converted in one call.
            CreateMap<Question, QuestionModel>()
                .ForMember(dest => dest.Text, opt => opt.MapFrom(src => src.Text))
                .ForMember(dest => dest.Description, opt => opt.MapFrom(src => src.Description))
                .ForMember(dest => dest.FieldSet, opt => opt.MapFrom(src => src.FieldSet))
                .ForMember(dest => dest.Fields, opt => opt.MapFrom(src => src.Fields.ToList()))
                .ForMember(dest => dest.InvisibilityRules, opt => opt.MapFrom(src => src.InvisibilityRules.ToList()))
                .ForMember(dest => dest.ValidationRules, opt => opt.MapFrom(src => src.ValidationRules.ToList()));

            // IncludeAllDerived makes a SimpleFieldSet or TableFieldSet source resolve to the pair
            // registered for its own type. A new field set subtype needs its own CreateMap line
            // here to get its derived model.
            CreateMap<FieldSet, FieldSetModel>().IncludeAllDerived();
            CreateMap<SimpleFieldSet, SimpleFieldSetModel>();
            CreateMap<TableFieldSet, TableFieldSetModel>();

            // Field elements in a question are dispatched by runtime type to the field pairs
            // below. For example, an IntField becomes an IntFieldModel rather than a bare
            // FieldModel.
            CreateMap<Field, FieldModel>().IncludeAllDerived();
            CreateMap<TextField, TextFieldModel>();
            CreateMap<IntField, IntFieldModel>();
            CreateMap<DecimalField, DecimalFieldModel>();
            CreateMap<DateField, DateFieldModel>();
            CreateMap<TimeField, TimeFieldModel>();
            // ToHashSet collapses duplicate default values. For example, defaults of "a", "a", "b"
            // become a set of two entries.
            CreateMap<SelectField, SelectFieldModel>()
                .ForMember(dest => dest.Options, opt => opt.MapFrom(src => src.Options.ToList()))
                .ForMember(dest => dest.DefaultValues, opt => opt.MapFrom(src => src.DefaultValues.ToHashSet()));
            // A radio field carries one default value, where a select field carries several.
            CreateMap<RadioField, RadioFieldModel>()
                .ForMember(dest => dest.Options, opt => opt.MapFrom(src => src.Options.ToList()))
                .ForMember(dest => dest.DefaultValue, opt => opt.MapFrom(src => src.DefaultValue));
            CreateMap<ToggleField, ToggleFieldModel>()
                .ForMember(dest => dest.ToggleOn, opt => opt.MapFrom(src => src.ToggleOn))
                .ForMember(dest => dest.ToggleOff, opt => opt.MapFrom(src => src.ToggleOff))
                .ForMember(dest => dest.DefaultValue, opt => opt.MapFrom(src => src.DefaultValue));
            CreateMap<CheckboxField, CheckboxFieldModel>();
            // The file limits and MIME type list are carried over as they are, with the types
            // converted to a list.
            CreateMap<FileField, FileFieldModel>()
                .ForMember(dest => dest.MaxAllowedFiles, opt => opt.MapFrom(src => src.MaxAllowedFiles))
                .ForMember(dest => dest.MaxAllowedFileSize, opt => opt.MapFrom(src => src.MaxAllowedFileSize))
                .ForMember(dest => dest.AllowedMimeTypes, opt => opt.MapFrom(src => src.AllowedMimeTypes.ToList()));

            // Rules map by name convention only in this direction. The reverse maps further down
            // name their field collections explicitly.
            CreateMap<ValidationRule, ValidationRuleModel>();
            CreateMap<InvisibilityRule, InvisibilityRuleModel>();

            // Predicates form a tree: All and Any hold child predicates that go back through this
            // base map. Nested conditions are therefore mapped recursively, each node by its
            // runtime type.
            CreateMap<Predicate, PredicateModel>().IncludeAllDerived();
            CreateMap<All, AllModel>()
                .ForMember(dest => dest.Predicates, opt => opt.MapFrom(src => src.Predicates.ToList()));
            CreateMap<Any, AnyModel>()
                .ForMember(dest => dest.Predicates, opt => opt.MapFrom(src => src.Predicates.ToList()));
            CreateMap<Not, NotModel>();
            CreateMap<Email, EmailModel>();
            CreateMap<Phone, PhoneModel>();
            CreateMap<RegularExpression, RegularExpressionModel>();
            CreateMap<EqualsValue, EqualsValueModel>();
            CreateMap<NonEmpty, NonEmptyModel>();
            CreateMap<LesserThanValue, LesserThanValueModel>();
            CreateMap<GreaterThanValue, GreaterThanValueModel>();
            CreateMap<True, TrueModel>();
            CreateMap<False, FalseModel>();

            // ReverseMap registers FieldOptionModel to FieldOption in the same call. This is the
            // only pair here that is defined that way instead of in the second block.
            CreateMap<FieldOption, FieldOptionModel>()
                .ReverseMap();

            // From here on, each model collection is turned into an array with ToArray before
            // being assigned to the domain member.
            CreateMap<FormModel, Form>()
                .ForMember(dest => dest.Sections, opt => opt.MapFrom(src => src.Sections.ToArray()));
            CreateMap<SectionModel, Section>()
                .ForMember(dest => dest.Questions, opt => opt.MapFrom(src => src.Questions.ToArray()));
            CreateMap<QuestionModel, Question>()
                .ForMember(dest => dest.Text, opt => opt.MapFrom(src => src.Text))
                .ForMember(dest => dest.Description, opt => opt.MapFrom(src => src.Description))
                .ForMember(dest => dest.FieldSet, opt => opt.MapFrom(src => src.FieldSet))
                .ForMember(dest => dest.Fields, opt => opt.MapFrom(src => src.Fields.ToArray()))
                .ForMember(dest => dest.InvisibilityRules, opt => opt.MapFrom(src => src.InvisibilityRules.ToArray()))
                .ForMember(dest => dest.ValidationRules, opt => opt.MapFrom(src => src.ValidationRules.ToArray()));

            CreateMap<FieldSetModel, FieldSet>().IncludeAllDerived();
            CreateMap<SimpleFieldSetModel, SimpleFieldSet>();
            CreateMap<TableFieldSetModel, TableFieldSet>();

            // Through IncludeAllDerived, the explicit FieldId, Label and Placeholder settings also
            // apply to every derived field map that follows.
            CreateMap<FieldModel, Field>()
                .ForMember(dest => dest.FieldId, opt => opt.MapFrom(src => src.FieldId))
                .ForMember(dest => dest.Label, opt => opt.MapFrom(src => src.Label))
                .ForMember(dest => dest.Placeholder, opt => opt.MapFrom(src => src.Placeholder))
                .IncludeAllDerived();
            CreateMap<TextFieldModel, TextField>();
            CreateMap<DecimalFieldModel, DecimalField>();
            CreateMap<IntFieldModel, IntField>();
            CreateMap<DateFieldModel, DateField>();
            CreateMap<TimeFieldModel, TimeField>();
            // The model's set of default values becomes an array, in the order the set enumerates.
            CreateMap<SelectFieldModel, SelectField>()
                .ForMember(dest => dest.Options, opt => opt.MapFrom(src => src.Options.ToArray()))
                .ForMember(dest => dest.DefaultValues, opt => opt.MapFrom(src => src.DefaultValues.ToArray()));
            CreateMap<RadioFieldModel, RadioField>()
                .ForMember(dest => dest.Options, opt => opt.MapFrom(src => src.Options.ToArray()))
                .ForMember(dest => dest.DefaultValue, opt => opt.MapFrom(src => src.DefaultValue));
            CreateMap<ToggleFieldModel, ToggleField>()
                .ForMember(dest => dest.ToggleOn, opt => opt.MapFrom(src => src.ToggleOn))
                .ForMember(dest => dest.ToggleOff, opt => opt.MapFrom(src => src.ToggleOff))
                .ForMember(dest => dest.DefaultValue, opt => opt.MapFrom(src => src.DefaultValue));
            CreateMap<CheckboxFieldModel, CheckboxField>();
            CreateMap<FileFieldModel, FileField>()
                .ForMember(dest => dest.MaxAllowedFiles, opt => opt.MapFrom(src => src.MaxAllowedFiles))
                .ForMember(dest => dest.MaxAllowedFileSize, opt => opt.MapFrom(src => src.MaxAllowedFileSize))
                .ForMember(dest => dest.AllowedMimeTypes, opt => opt.MapFrom(src => src.AllowedMimeTypes.ToArray()));

            // InvalidFields is copied into an array so the domain rule receives an array instead
            // of the model's collection.
            CreateMap<ValidationRuleModel, ValidationRule>()
                .ForMember(dest => dest.InvalidFields, opt => opt.MapFrom(src => src.InvalidFields.ToArray()));
            // InvisibleFields gets the same array conversion as InvalidFields on validation rules.
            CreateMap<InvisibilityRuleModel, InvisibilityRule>()
                .ForMember(dest => dest.InvisibleFields, opt => opt.MapFrom(src => src.InvisibleFields.ToArray()));

            // This mirrors the predicate dispatch above, so a model predicate tree is rebuilt with
            // the matching domain type at each node.
            CreateMap<PredicateModel, Predicate>().IncludeAllDerived();
            // Child predicates of All and Any are mapped one by one and then stored as an array.
            CreateMap<AllModel, All>()
                .ForMember(dest => dest.Predicates, opt => opt.MapFrom(src => src.Predicates.ToArray()));
            CreateMap<AnyModel, Any>()
                .ForMember(dest => dest.Predicates, opt => opt.MapFrom(src => src.Predicates.ToArray()));
            CreateMap<NotModel, Not>();
            CreateMap<EmailModel, Email>();
            CreateMap<PhoneModel, Phone>();
            CreateMap<RegularExpressionModel, RegularExpression>();
            CreateMap<EqualsValueModel, EqualsValue>();
            CreateMap<NonEmptyModel, NonEmpty>();
            CreateMap<LesserThanValueModel, LesserThanValue>();
            CreateMap<GreaterThanValueModel, GreaterThanValue>();
            CreateMap<TrueModel, True>();
            // False closes the list of leaf predicates and needs no member configuration in either
            // direction.
            CreateMap<FalseModel, False>();
        }
    }
}
