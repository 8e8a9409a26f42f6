-- Schema of the DriverRepBrimeno database (PostgreSQL). Apply it to the database
-- "DriverRepBrimeno" as its owner: psql -d DriverRepBrimeno -f CriaDataBaseDriverRepBrimeno.sql
-- It can be applied again: it only creates what is missing.
-- Names are unquoted, so they fold to lower case and the code may spell them in any case.

-- Settings of the link to the HR server (one row; CpfResponsavel is stored encrypted).
CREATE TABLE IF NOT EXISTS Senior (
    InterfaceHabilitada boolean,
    Porta integer,
    IP varchar(50),
    DriverID integer,
    CaminhoCer varchar(255),
    EnvioAutomatico boolean,
    GerarLogs boolean,
    CpfResponsavel varchar(255)
);
INSERT INTO Senior (InterfaceHabilitada, EnvioAutomatico, GerarLogs)
SELECT false, false, false WHERE NOT EXISTS (SELECT 1 FROM Senior);

-- The server's connection list under the names the pool monitor's query uses.
CREATE SCHEMA IF NOT EXISTS sys;
CREATE OR REPLACE VIEW sys.sysprocesses AS
    SELECT datid::int AS dbid, usename::text AS loginame FROM pg_stat_activity WHERE datid IS NOT NULL;
CREATE OR REPLACE FUNCTION db_name(int) RETURNS text LANGUAGE sql STABLE
    AS $$ SELECT datname::text FROM pg_database WHERE oid = $1::oid $$;
