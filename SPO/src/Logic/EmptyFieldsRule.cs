using System;
using System.Collections.Generic;
using SPO.DataClass;
using SPO.Validation;

namespace SPO.Logic
{
    /// <summary>
    /// Names each section of the model that still has unfilled required fields.
    /// </summary>
    public class EmptyFieldsRule : LogicalRule
    {
        public EmptyFieldsRule() : base("EmptyFields") { }

        public override bool Evaluate(Model m, out List<string> message)
        {
            message = new List<string>();
            // The attribute validator marks every unfilled required field with ErrorType.Error,
            // the worst mark, so a section's errorType is Error exactly when one lies beneath it.
            AttrValidator.Instance.Validate(m);
            foreach (var p in typeof(Model).GetProperties())
            {
                // Only the sections the validator walks; the relative's sheet belongs to the
                // spouse's and the child's declarations only.
                if (!Attribute.IsDefined(p, typeof(ValidateAttribute)) ||
                    (p.Name == "FamilyMemberData" && m.Form != FormCode.Spouse && m.Form != FormCode.Child))
                {
                    continue;
                }
                var section = p.GetValue(m, null) as BaseData;
                if (section != null && section.errorType == ErrorType.Error)
                {
                    message.Add(string.Format("В разделе \"{0}\" остались незаполненные поля", SimpleDisplayNameGetter.GetDisplayName(p)));
                }
            }
            return message.Count > 0;
        }
    }
}
