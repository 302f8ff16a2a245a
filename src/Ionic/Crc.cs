/*
 * Declares three internal enums: comparison operators, each tagged with its symbol text; logical
 * conjunctions, with NONE as 0; and a choice among atime, mtime and ctime.
 */
namespace Ionic
{
    internal enum ComparisonOperator
    {
        /// <summary>
        /// Each operator's symbol sits in its Description attribute and can be read back through
        /// reflection on the enum field.
        /// </summary>
        [System.ComponentModel.Description(">")]
        GreaterThan,
        [System.ComponentModel.Description(">=")]
        GreaterThanOrEqualTo,
        [System.ComponentModel.Description("<")]
        LesserThan,
        [System.ComponentModel.Description("<=")]
        LesserThanOrEqualTo,
        [System.ComponentModel.Description("=")]
        EqualTo,
        [System.ComponentModel.Description("!=")]
        NotEqualTo
    }

    internal enum LogicalConjunction
    {
        NONE,
        AND,
        OR,
        XOR
    }

    internal enum WhichTime
    {
        atime,
        mtime,
        ctime
    }
}
