namespace SPO
{
    /// <summary>
    /// Интерфейс правила валидации
    /// </summary>
    public interface IModelValidateRule
    {
        /// <summary>
        /// Returns whether the named property of the instance satisfies the rule.
        /// </summary>
        bool Evaluate(SPO.DataClass.BaseData objInstance, string propertyName);
    }
}
