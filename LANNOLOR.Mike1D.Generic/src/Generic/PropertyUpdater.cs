/*
 * Sets public properties and fields of an object graph from text paths, converting an input value
 * to the member's type and reporting problems through IDiagnostics instead of throwing.
 * FindProperty walks a path such as "A.B.C" from the base object, matching each segment
 * case-insensitively and pushing each member onto a stack together with the object that owns it.
 * ApplyPropertyValue and ApplyPfsParameter then set the member on top of that stack, converting
 * either from a plain object or from parameter 1 of a PFS keyword. Finally, UnBoxValueTypes writes
 * modified struct copies back up the chain. The base object and BaseFilePath are the state shared
 * across calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using LANNOLOR.PFS;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// Wraps one root object. An updater can be reused for many paths against the same root, and
    /// changes to a struct root accumulate in the boxed copy held in BaseObject.
    /// </summary>
    public class PropertyUpdater
    {
        /// <summary>
        /// One step of a resolved path: the member matched for a segment and the object it was
        /// looked up on, which is where a value is later written.
        /// </summary>
        public class ObjectMemberData
        {
            public MemberInfo Info;
            /// <summary>
            /// For struct members further down the path this is a boxed copy, not the value stored
            /// in the parent, which is why UnBoxValueTypes has to copy it back.
            /// </summary>
            public object Obj;
        }

        /// <summary>
        /// Assigned as the base of every IFilePath set by ApplyValue or ApplyPfsValue. It is read
        /// at the time of the call, so set it before applying path values.
        /// </summary>
        public IFilePath BaseFilePath { get; set; }

        /// <summary>
        /// If the constructor received a struct it was boxed there, and only this boxed instance
        /// sees updates. The caller's own struct variable stays unchanged, so the result must be
        /// read back from here.
        /// </summary>
        public object BaseObject => _baseObject;
        private object _baseObject;

        public PropertyUpdater(object baseObject)
        {
            // Reference-type roots are kept by reference and modified in place.
            _baseObject = baseObject;
        }

        /// <summary>
        /// Returns false, having already reported the reason to diagnostics, when a segment matches
        /// no public property or field (error) or when an intermediate value is null (warning). On
        /// success the stack holds one entry per segment with the last segment on top; that entry's
        /// Obj is the object to set the value on. The base object must not be null, because its
        /// type is queried on the first step.
        /// </summary>
        public bool FindProperty(string name, out Stack<ObjectMemberData> memberData, IDiagnostics diagnostics, char splitChar = '.')
        {
            // Each segment must name a member. With '_' as splitChar, a member whose own name
            // contains an underscore cannot be reached, because its name is split apart. For
            // example, "Options.Tolerance" gives two segments, so two entries are pushed.
            var propertyNames = name.Split(splitChar);
            memberData = new Stack<ObjectMemberData>();
            var obj = _baseObject;
            PropertyInfo propInfo = null;
            FieldInfo fieldInfo = null;
            for (var i = 0; i < propertyNames.Length; i++)
            {
                // Match property names, ignore case
                var properties = obj.GetType().GetProperties();
                var fields = obj.GetType().GetFields();
                // Reset on each segment, so after the loop these describe only the last segment's
                // member.
                propInfo = null;
                fieldInfo = null;
                // Properties are searched first, so a property wins over a field whose name
                // differs only in case. Among several case-insensitive matches, the first one in
                // the array is taken.
                for (var j = 0; j < properties.Length; j++)
                {
                    if (StringComparer.OrdinalIgnoreCase.Equals(propertyNames[i], properties[j].Name))
                    {
                        propInfo = properties[j];
                        break;
                    }
                }

                if (propInfo == null)
                {
                    for (var j = 0; j < fields.Length; j++)
                    {
                        if (StringComparer.OrdinalIgnoreCase.Equals(propertyNames[i], fields[j].Name))
                        {
                            fieldInfo = fields[j];
                            break;
                        }
                    }
                }

                if (propInfo == null && fieldInfo == null)
                {
                    diagnostics.Error("BR_ERR_M1DAPropNotFound", propertyNames[i], "in " + name);
                    return false;
                }

                MemberInfo memberInfo;
                if (propInfo != null)
                    memberInfo = propInfo;
                else
                    memberInfo = fieldInfo;
                // Pushed before descending, so the entry records the owner object, which is needed
                // later both to set the value and to copy structs back.
                memberData.Push(new ObjectMemberData()
                                    {
                                        Info = memberInfo, 
                                        Obj = obj
                                    });

                // The last segment's value is not read, because only its owner is needed. This
                // lets a currently null last member, such as an unset string, be assigned instead
                // of being reported as not set by the null check below.
                if (i >= propertyNames.Length - 1)
                    continue;

                // Descends into the current member's value; for a struct this is a boxed copy.
                obj = propInfo != null
                          ? propInfo.GetValue(obj)
                          : fieldInfo.GetValue(obj);
                // A null intermediate stops the walk with a warning, so "A.B" fails when A is null
                // rather than creating A.
                if (obj != null) continue;
                diagnostics.Warning("BR_WAR_M1DAParNotSet", propertyNames[i], name);
                return false;
            }

            if (propInfo == null && fieldInfo == null)
            {
                diagnostics.Error("BR_ERR_M1DAPropNotFound", name, "");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Converts value through ApplyValue to the type of the path's last member and sets it. On
        /// failure nothing is copied back, and an error has already been reported to diagnostics.
        /// </summary>
        public bool ApplyPropertyValue(string propertyName, object value, IDiagnostics diagnostics)
        {
            Stack<ObjectMemberData> memberDataStack;
            if (!FindProperty(propertyName, out memberDataStack, diagnostics))
                return false;
            // The top of the stack is the last path segment together with its owner.
            var memberData = memberDataStack.Peek();
            var result = ApplyValue(memberData.Info, memberData.Obj, value, propertyName, diagnostics);
            // The copy-back runs only after a successful set, so a failed conversion leaves struct
            // parents untouched.
            if (result)
                UnBoxValueTypes(memberDataStack);
            return result;
        }

        /// <summary>
        /// Works like ApplyPropertyValue, but the keyword name is the path, split on '_', and the
        /// value comes from the keyword's parameter through ApplyPfsValue. For example, keyword
        /// "Solver_MaxIterations" sets MaxIterations on the value of the Solver member.
        /// </summary>
        public bool ApplyPfsParameter(PFSKeyword parameter, IDiagnostics diagnostics)
        {
            var name = parameter.Name;
			Stack<ObjectMemberData> memberDataStack;
			if (!FindProperty(name, out memberDataStack, diagnostics, '_'))
                return false;
            var memberData = memberDataStack.Peek();
			var result = ApplyPfsValue(memberData.Info, memberData.Obj, parameter, name, diagnostics);
            if (result)
                UnBoxValueTypes(memberDataStack);
            return result;
        }

        /// <summary>
        /// Drains the stack from the last segment toward the root. Each popped entry whose owner is
        /// a boxed struct is written into its parent's member, and the parent's owner, if also a
        /// struct, is written back in the next iteration, so a change propagates through any depth
        /// of nested structs. For example, for "A.B.C" with B a struct, popping (C, box of B) sets
        /// member B on B's owner to that box.
        /// </summary>
        private void UnBoxValueTypes(Stack<ObjectMemberData> memberDataStack)
        {
            // Since a value type are always a copy (never a reference), inner values (properties/fields)
            // must be copied back if any value have been set.
            while (memberDataStack.Count > 0)
            {
                var objectData = memberDataStack.Pop();
                // Reference-type owners were changed in place and need no copy-back; only struct
                // owners hold detached copies.
                if (objectData.Obj.GetType().IsValueType)
                {
                    if (memberDataStack.Count > 0)
                    {
                        var parentMemberData = memberDataStack.Peek();
                        var parentPropertyInfo = parentMemberData.Info as PropertyInfo;
                        if (parentPropertyInfo != null)
                            parentPropertyInfo.SetValue(parentMemberData.Obj, objectData.Obj);

                        var parentFieldInfo = parentMemberData.Info as FieldInfo;
                        if (parentFieldInfo != null)
                            parentFieldInfo.SetValue(parentMemberData.Obj, objectData.Obj);
                    }
                    else
                        _baseObject = objectData.Obj;
                }
            }
        }

        /// <summary>
        /// Converts value to the member's type and writes it to memberObject, logging an Info line
        /// on success. Supported types are string, double, int, bool, enums, IFilePath, TimeSpan
        /// and DateTime. Any other type, or a value that cannot be converted, is reported as an
        /// error and false is returned without setting anything. member must be a PropertyInfo or
        /// FieldInfo, otherwise ArgumentException is thrown.
        /// </summary>
        public bool ApplyValue(MemberInfo member, object memberObject, object value, string name, IDiagnostics diagnostics)
        {
            Type propertyType;
            if (member is PropertyInfo)
                propertyType = (member as PropertyInfo).PropertyType;
            else if (member is FieldInfo)
                propertyType = (member as FieldInfo).FieldType;
            else
                throw new ArgumentException("member must be PropertyInfo or FieldInfo", nameof(member));

            // Set property
            if (propertyType == typeof(string))
            {
                // Only an actual string is accepted; a null or non-string value is not converted
                // with ToString.
                var val = value as string;
                if (val != null)
                {
                    diagnostics.Info(string.Format("Updated: {0}={1}", name, val));
                    member.SetValue(memberObject, val);
                    return true;
                }
                diagnostics.Error("BR_ERR_M1DAPropTypeNoMatch", name, "Expecting a string value");
                return false;
            }
            if (propertyType == typeof(double))
            {
                double val;
                if (value is double)
                {
                    val = (double)value;
                }
                else if (value is string)
                {
                    // Uses the invariant culture with NumberStyles.Float, so "1.5" and "2e-3"
                    // parse, while "1,5" and "1,000" fail because neither thousands separators nor
                    // a comma decimal point are allowed.
                    if (!double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
                    {
                        diagnostics.Error("BR_ERR_M1DAPropTypeNoMatch", name, "Expecting a double value");
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        // Covers boxed numeric types and other convertible values, so an int 3
                        // becomes 3.0. Values that cannot be converted throw and are reported.
                        val = Convert.ToDouble(value);
                    }
                    catch (Exception)
                    {
                        diagnostics.Error("BR_ERR_M1DAPropTypeNoMatch", name, "Expecting a double value");
                        return false;
                    }
                }
                diagnostics.Info(string.Format("Updated: {0}={1}", name, val));
                member.SetValue(memberObject, val);
                return true;
            }
            if (propertyType == typeof(int))
            {
                int val;
                if (value is int)
                {
                    val = (int)value;
                }
                else
                {
                    try
                    {
                        // Convert.ToInt32 rounds a double to the nearest integer with ties to
                        // even, so 2.5 gives 2 and 3.5 gives 4. A string goes through integer
                        // parsing, so "2.5" fails; that failure and out-of-range values are both
                        // caught below.
                        val = Convert.ToInt32(value);
                    }
                    catch (Exception)
                    {
                        diagnostics.Error("BR_ERR_M1DAPropTypeNoMatch", name, "Expecting an integer value");
                        return false;
                    }
                }

                diagnostics.Info(string.Format("Updated: {0}={1}", name, val));
                member.SetValue(memberObject, val);
                return true;
            }
            if (propertyType == typeof(bool))
            {
                bool val;
                if (value is bool)
                {
                    val = (bool)value;
                }
                else
                {
                    bool success = false;
                    val = false;
                    // "1" and "0" are checked before Convert.ToBoolean, because for strings that
                    // call accepts only "True" or "False" (in any case) and would reject the
                    // digits.
                    if (value is string)
                        switch ((string)value)
                        {
                            case "1":
                                val = true;
                                success = true;
                                break;
                            case "0":
                                val = false;
                                success = true;
                                break;
                        }
                    if (!success)
                    {
                        try
                        {
                            // For numbers, any non-zero value gives true; strings like "yes" throw
                            // and are reported.
                            val = Convert.ToBoolean(value);
                        }
                        catch (Exception)
                        {
                            diagnostics.Error("BR_ERR_M1DAPropTypeNoMatch", name, "Expecting a boolean (TRUE,FALSE) value");
                            return false;
                        }
                    }
                }

                diagnostics.Info(string.Format("Updated: {0}={1}", name, val));
                member.SetValue(memberObject, val);
                return true;
            }
            if (propertyType.IsEnum)
            {
                var enumType = propertyType;
                if (value is Enum)
                {
                    var stateVal = (Enum)value;
                    // A boxed enum value must be of the member's enum type; a value of another
                    // enum is rejected rather than converted by its number.
                    if (stateVal.GetType().IsAssignableFrom(propertyType))
                    {
                        diagnostics.Info(string.Format("Updated: {0}={1}", name, stateVal));
                        member.SetValue(memberObject, stateVal);
                        return true;
                    }
                    diagnostics.Error("BR_ERR_M1DAPropTypeNoMatch", name, "Expecting an enum of type " + propertyType.Name);
                    return false;
                }
                if (value is string)
                {
                    var stateVal = (string) value;
                    try
                    {
                        // Parsing ignores case, so "on" matches On. Enum.Parse also accepts
                        // numeric strings and comma-separated names.
                        var parsedEnumValue = Enum.Parse(enumType, stateVal, true);
                        diagnostics.Info(string.Format("Updated: {0}={1}", name, parsedEnumValue));
                        member.SetValue(memberObject, parsedEnumValue);
                        return true;
                    }
                    catch (ArgumentException)
                    {
                        // The error lists the valid names, for example "('Off','On')" for an enum
                        // with names Off and On.
                        var names = Enum.GetNames(enumType);
                        var groupedString = "('" + string.Join("','", names) + "')";
                        diagnostics.Error("BR_ERR_M1DAValueNotRecognized", stateVal, name, groupedString);
                        return false;
                    }
                }
                diagnostics.Error("BR_ERR_M1DAPropTypeNoMatch", name, "Expecting a string value");
                return false;
            }
            if (propertyType == typeof(IFilePath))
            {
                IFilePath val;
                if (value is IFilePath)
                {
                    // An existing path object is reused, not copied, and its BaseFilePath is
                    // overwritten with the updater's.
                    val = (FilePath)value;
                    val.BaseFilePath = BaseFilePath;
                }
                else if (value is string)
                {
                    val = new FilePath((string)value);
                    val.BaseFilePath = BaseFilePath;
                }
                else
                {
                    diagnostics.Error("BR_ERR_M1DAPropTypeNoMatch", name, "Expecting a string value");
                    return false;
                }
                diagnostics.Info(string.Format("Updated: {0}={1}", name, val.Path));
                member.SetValue(memberObject, val);
                return true;
            }
            if (propertyType == typeof(TimeSpan))
            {
                TimeSpan val;
                if (value is TimeSpan)
                {
                    val = (TimeSpan)value;
                }
                else if (value is string)
                {
                    var str = (string)value;
                    // A plain number is read as seconds first, so "90" gives 1 minute 30 seconds,
                    // and only if that fails is the text parsed as a TimeSpan such as "00:01:30".
                    // Because "90" is caught by the number branch, it never reaches
                    // TimeSpan.TryParse, which would read it as 90 days.
                    var numResult = double.TryParse((string) value, NumberStyles.Float,
                                                    CultureInfo.InvariantCulture, out var sec);
                    if (numResult)
                        val = TimeSpan.FromSeconds(sec);
                    else
                        numResult =
                            TimeSpan.TryParse(str, CultureInfo.InvariantCulture, out val);
                    if (!numResult)
                    {
                        diagnostics.Error("BR_ERR_M1DATimeSpanParseError", name, str);
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        // Non-string values are treated as numbers of seconds, so an int 30
                        // becomes 30 seconds.
                        val = TimeSpan.FromSeconds(Convert.ToDouble(value));
                    }
                    catch (Exception)
                    {
                        diagnostics.Error("BR_ERR_M1DAPropTypeNoMatch", name, "Expecting a string or number value (in seconds)");
                        return false;
                    }
                }
                diagnostics.Info(string.Format("Updated: {0}={1}", name, val));
                member.SetValue(memberObject, val);
                return true;
            }
            if (propertyType == typeof(DateTime))
            {
                DateTime val;
                if (value is DateTime)
                {
                    val = (DateTime)value;
                }
                else if (value is string)
                {
                    var str = (string)value;
                    // Exactly two layouts are accepted, with either a space or a "T" between date
                    // and time. Seconds are required, fractions and offsets are not allowed, and
                    // the result has unspecified Kind.
                    if (!DateTime.TryParseExact(str, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out val)
                    && !DateTime.TryParseExact(str, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out val))
                    {
                        diagnostics.Error("BR_ERR_M1DADateTimeParseError", name, str);
                        return false;
                    }
                }
                else
                {
                    diagnostics.Error("BR_ERR_M1DAPropTypeNoMatch", name, "Expecting a string value on the form \"yyyy-MM-dd HH:mm:ss\"");
                    return false;
                }
                diagnostics.Info(string.Format("Updated: {0}={1}", name, val));
                member.SetValue(memberObject, val);
                return true;
            }

            // Reached for any member type not handled above, such as float or long; nothing is
            // set.
            diagnostics.Error("BR_ERR_M1DAPropTypeNoMatch", name, "");
            return false;
        }

        /// <summary>
        /// Performs the same conversion as ApplyValue, but driven by a PFS keyword parameter. Each
        /// branch checks the parameter's kind (IsString, IsDouble and so on) instead of the runtime
        /// type of a boxed value, and no Info line is logged. Accepted inputs differ per type: an
        /// int member takes only an integer parameter, and a TimeSpan member reads a string as
        /// TimeSpan text but a number as seconds.
        /// </summary>
        private bool ApplyPfsValue(MemberInfo member, object propertyObject, PFSKeyword parameter, string name, IDiagnostics diagnostics)
        {
            Type propertyType;
            if (member is PropertyInfo)
                propertyType = (member as PropertyInfo).PropertyType;
            else if (member is FieldInfo)
                propertyType = (member as FieldInfo).FieldType;
            else
                throw new ArgumentException("member must be PropertyInfo or FieldInfo", nameof(member));
            // Only parameter 1 of the keyword is considered; any further parameters are ignored.
            var par = parameter.GetParameter(1);
			// Set property
			if (propertyType == typeof(string))
			{
                if (par.IsString())
				{
					var str = par.ToString();
					member.SetValue(propertyObject, str);
					return true;
				}

				diagnostics.Error("BR_ERR_M1DAPropTypeNoMatch", name, "Expecting a string value");
				return false;
			}
			if (propertyType == typeof(double))
			{
                double val;
                // Double, single and integer parameters are widened to double. A string parameter
                // is parsed with the same invariant rules as in ApplyValue.
                if (par.IsDouble())
					val = par.ToDouble();
                else if (par.IsSingle())
                    val = par.ToSingle();
                else if (par.IsInt())
					val = par.ToInt();
                else if (par.IsString())
				{
                    if (!double.TryParse(par.ToStringValue(), NumberStyles.Float, CultureInfo.InvariantCulture, out val))
					{
						diagnostics.Error("BR_ERR_M1DAPropTypeNoMatch", name, "Expecting a double value");
						return false;
					}
				}
				else
                {
                    diagnostics.Error("BR_ERR_M1DAPropTypeNoMatch", name, "Expecting a double value");
                    return false;
                }

                member.SetValue(propertyObject, val);
                return true;
            }
            if (propertyType == typeof(int))
            {
                int val;
                if (par.IsInt())
					val = par.ToInt();
				else
				{
                    diagnostics.Error("BR_ERR_M1DAPropTypeNoMatch", name, "Expecting a double value");
                    return false;
                }

				member.SetValue(propertyObject, val);
				return true;
			}
            if (propertyType == typeof(bool))
            {
                bool val;
                if (par.IsBool())
					val = par.ToBoolean();
                else if (par.IsInt())
					val = Convert.ToBoolean(par.ToInt());
				else if (par.IsString())
				{
					try
					{
						// Accepts "True" or "False" in any case; other strings, including "1", are
						// reported as errors.
						val = Convert.ToBoolean(par.ToStringValue());
					}
					catch (Exception)
					{
						diagnostics.Error("BR_ERR_M1DAPropTypeNoMatch", name, "Expecting a boolean (TRUE,FALSE) value");
						return false;
					}
				}
				else
				{
					diagnostics.Error("BR_ERR_M1DAPropTypeNoMatch", name, "Expecting a boolean (TRUE,FALSE) value");
					return false;
				}

                member.SetValue(propertyObject, val);
                return true;
            }
            if (propertyType.IsEnum)
            {
                var enumType = propertyType;
                string stateVal;
                // Enums are read only from string parameters, matched case-insensitively as in
                // ApplyValue.
                if (par.IsString())
                {
                    stateVal = par.ToString();
                }
                else
                {
                    diagnostics.Error("BR_ERR_M1DAPropTypeNoMatch", name, "Expecting a string value");
					return false;
				}
				try
				{
					var parsedEnumValue = Enum.Parse(enumType, stateVal, true);
					member.SetValue(propertyObject, parsedEnumValue);
				}
				catch (ArgumentException)
				{
					var names = Enum.GetNames(enumType);
					var groupedString = "('" + string.Join("','", names) + "')";
					diagnostics.Error("BR_ERR_M1DAValueNotRecognized", stateVal, name, groupedString);
					return false;
				}

				return true;
            }
            if (propertyType == typeof(IFilePath))
            {
                IFilePath val;
                if (par.IsString())
                {
                    val = new FilePath(par.ToString());
                    val.BaseFilePath = BaseFilePath;
                }
                else
                {
                    diagnostics.Error("BR_ERR_M1DAPropTypeNoMatch", name, "Expecting a string value");
                    return false;
                }
				member.SetValue(propertyObject, val);
				return true;
            }
            if (propertyType == typeof(TimeSpan))
            {
                TimeSpan val;
                if (par.IsString())
                {
                    var str = par.ToString();
                    // Unlike ApplyValue, a string is not tried as a number of seconds first, so
                    // "90" here becomes 90 days. Numeric parameters below are read as seconds.
                    if (!TimeSpan.TryParse(str, CultureInfo.InvariantCulture, out val))
                    {
                        diagnostics.Error("BR_ERR_M1DATimeSpanParseError", name, str);
                        return false;
                    }
                }
                else if (par.IsDouble())
                    val = TimeSpan.FromSeconds(par.ToDouble());
                else if (par.IsInt())
                    val = TimeSpan.FromSeconds(par.ToInt());
                else
                {
                    diagnostics.Error("BR_ERR_M1DAPropTypeNoMatch", name, "Expecting a string or number value");
                    return false;
                }
                member.SetValue(propertyObject, val);
                return true;
            }
            if (propertyType == typeof(DateTime))
            {
                DateTime val;
                if (par.IsString())
                {
                    var str = par.ToString();
                    if (!DateTime.TryParseExact(str, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out val)
                        && !DateTime.TryParseExact(str, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out val))
                    {
                        diagnostics.Error("BR_ERR_M1DADateTimeParseError", name, str);
                        return false;
                    }
                }
                else
                {
                    diagnostics.Error("BR_ERR_M1DAPropTypeNoMatch", name, "Expecting a string value");
                    return false;
                }
                member.SetValue(propertyObject, val);
                return true;
            }

            diagnostics.Error("BR_ERR_M1DAPropTypeNoMatch", name, "");
            return false;
        }
    }

	internal static class PropertyUpdaterExtensions
	{
		/// <summary>
		/// Lets callers set a member without knowing whether it is a property or a field; any other
		/// kind of MemberInfo is ignored with no error. Within this assembly, calls of SetValue on
		/// a MemberInfo variable bind to this method, and the conversion methods above rely on it.
		/// </summary>
		public static void SetValue(this MemberInfo member, object obj, object value)
		{
			var pi = member as PropertyInfo;
			if (pi != null)
			{
				// Uses the PropertyInfo.SetValue overload without an index. A property without a
				// setter throws here, and the conversion methods do not catch that exception.
				pi.SetValue(obj, value);
			}
			else
			{
				var fi = member as FieldInfo;
				fi?.SetValue(obj, value);
			}
		}
	}

}
