-- Stand-in for Oracle's built-in functions and implicit conversions that the project's SQL relies
-- on, defined on the PostgreSQL side (loaded once per database by scripts/db.sh, as superuser).

-- TRUNC(date): the day without its time.
CREATE FUNCTION trunc(timestamp) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$ SELECT date_trunc('day', $1) $$;

-- NVL(a, b)
CREATE FUNCTION nvl(anycompatible, anycompatible) RETURNS anycompatible LANGUAGE sql IMMUTABLE AS $$ SELECT COALESCE($1, $2) $$;

-- number LIKE 'text': Oracle compares the number's text (5.00 is '5').
CREATE FUNCTION oracompat_numeric_like(numeric, text) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT trim_scale($1)::text LIKE $2 $$;
CREATE OPERATOR ~~ (LEFTARG = numeric, RIGHTARG = text, FUNCTION = oracompat_numeric_like);

-- A text value compared with a number is converted to a number.
CREATE CAST (varchar AS numeric) WITH INOUT AS IMPLICIT;
CREATE CAST (text AS numeric) WITH INOUT AS IMPLICIT;
