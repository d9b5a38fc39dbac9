-- Stand-in for SQL Server: what T-SQL has and PostgreSQL lacks, for Repository's SQL as written.
-- String concatenation with +:
DROP OPERATOR IF EXISTS + (text, text);
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);
