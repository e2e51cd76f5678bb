-- Tables that the library reads and writes: records, written by DataBaseManager.ExpressCommand and searched by
-- SearchEngine.ConductSearch, and suggestions, filled by SearchEngine.CollectSuggestions and read
-- by SearchEngine.AutoCompleteSuggestions.
CREATE TABLE IF NOT EXISTS records (
    id INT AUTO_INCREMENT PRIMARY KEY,
    title VARCHAR(255) NOT NULL DEFAULT '',
    description TEXT,
    category VARCHAR(255) NOT NULL DEFAULT '',
    subscribed VARCHAR(255) NOT NULL DEFAULT '',
    file VARCHAR(255) NOT NULL DEFAULT '',
    FULLTEXT (title, description)
);

CREATE TABLE IF NOT EXISTS suggestions (
    id INT AUTO_INCREMENT PRIMARY KEY,
    suggestion VARCHAR(255) NOT NULL,
    count INT NOT NULL DEFAULT 0,
    UNIQUE (suggestion),
    FULLTEXT (suggestion)
);
