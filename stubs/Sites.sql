-- Schema of the stand-in Sites.mdb (an SQLite file); ADDRESS is compared without regard to case, as in Access.
CREATE TABLE EMAIL_ADDRESSES (ADDRESS TEXT COLLATE NOCASE PRIMARY KEY, FIRSTNAME TEXT, LASTNAME TEXT);
